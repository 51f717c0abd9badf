using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Counts time from the first frame this component runs, then loads the scene once the delay is
/// reached.
/// </summary>
public class LoadLevelDelay : MonoBehaviour
{
    [Header("Select level (number in build settings) to load in amount of seconds.")]
    public int sceneToLoad = -1;
    public float loadLevelDelay = 3;
    [ReadOnly]
    float timeElapsed = 0;

    void Update() {
        timeElapsed += Time.deltaTime;
        // Disabled once the delay is reached, so an additive load is not repeated every frame.
        if (timeElapsed >= loadLevelDelay) {
            LoadLevel();
            enabled = false;
        }
    }

    public LoadSceneMode loadMode = LoadSceneMode.Single;

    void LoadLevel() {
         // A negative index, which is the default, turns the loader off.
         if (sceneToLoad >= 0) {
            Debug.Log("Delay loading scene: "+ sceneToLoad);
            SceneManager.LoadScene(sceneToLoad, loadMode);
        }
    }
}
