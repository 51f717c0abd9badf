/*
 * LoadNextLevel loads build index sceneToLoad; a negative index, such as the default -1, loads
 * nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    [Header("Which scene to load")]
    public int sceneToLoad = -1;

	public void LoadNextLevel() {
        if (sceneToLoad >= 0) {
            SceneManager.LoadScene(sceneToLoad);
        }
    }
}
