/*
 * Plays audioSource when a collider tagged Player enters the trigger, or any collider if
 * collideWithEverything is set. After the first play, further entries are ignored unless
 * triggerMultipleTimes is on. In the editor, the box collider's size is drawn as a cube.
 */
using UnityEngine;

/*
+ Play sound on collision of an object tagged "Player" (or any object) with this trigger
/// */
public class SoundTrigger : MonoBehaviour
{
    public AudioSource audioSource;
    public bool triggerMultipleTimes;

    [ReadOnly] [SerializeField]
    private bool wasTriggered = false;

    private BoxCollider myBoxCollider;

    [Header("Gizmos")]
    public bool drawGizmos = true;
    public Color gizmoColor = Color.green;
	
    /// <summary>
    /// Cached on enable; OnDrawGizmos also fetches the collider itself because it can run in the
    /// editor before the component is enabled.
    /// </summary>
    void OnEnable() {
        myBoxCollider = GetComponent<BoxCollider>();
    }

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player" || collideWithEverything){
            // With triggerMultipleTimes off, the second entry returns here; with it on, every
            // entry plays the source again.
            if (wasTriggered && !triggerMultipleTimes) return;
            if (audioSource){
			    audioSource.Play();
                // Set only after a successful play, so a missing source does not use up the
                // one-time trigger.
                wasTriggered = true;
            } else {
                Debug.Log("No Audio source reference found in :"+gameObject.name);
            }
		}
	}

    [Tooltip("Enable to trigger collisions with any game object")]
    public bool collideWithEverything = false;

    //Draw cube for 3D box colliders.
    void OnDrawGizmos() {
        if (drawGizmos) {
            if (!myBoxCollider) {
                myBoxCollider = GetComponent<BoxCollider>();
            }
            Gizmos.color = gizmoColor;
            if (myBoxCollider) {
                Gizmos.DrawCube(transform.position, myBoxCollider.size);
            }
        }
    }
}
