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
        // Stays true every frame after the delay, so LoadLevel is called again on each Update
        // until the scene changes.
        if (timeElapsed >= loadLevelDelay) {
            LoadLevel();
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
