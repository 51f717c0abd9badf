/*
 * Plays the speaker AudioSource each time this object's collider starts touching another collider.
 */
using UnityEngine;

public class BallScript : MonoBehaviour
{
    public AudioSource speaker;
	void OnCollisionEnter(Collision collision) {
        speaker.Play();
	}
}
