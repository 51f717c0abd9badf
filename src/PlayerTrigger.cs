/*
 * When a collider tagged Player enters this trigger, loads build index sceneToLoad; a negative
 * index only logs an error.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour
{
    public int sceneToLoad = -1;

	void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            Debug.Log(name+" collision with player");
            if (sceneToLoad >= 0) {
                Debug.Log("Loading scene: "+sceneToLoad);
                UnityEngine.SceneManagement.SceneManager.LoadScene(sceneToLoad);
            } else {
                Debug.Log("Error, invalid scene index");
            }
        }
	}
}
