using System.Collections;
using UnityEngine;

/// <summary>
/// Generic trigger utility script to wait and listen for objects with the specified tag ("triggerWithTag") such as "Player" to enter this object trigger collider zone.
/// Once triggered it will set the target game object object to active or inactive as specified by the user.
/// Additinally can add a delay to the triggered action.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class GenericTrigger : MonoBehaviour
{
    [Header("Enable/Disable on collision with object of 'tag'")]
    public TriggerAction triggerAction;
    public GameObject target;
    /// <summary>
    /// Prevent further firing of the trigger
    /// </summary>
    [ReadOnly] [SerializeField]
    private bool hasBeenTriggered = false;
    /// <summary>
    /// The target is passed in, so the coroutine acts on the object that was set when the trigger
    /// fired.
    /// </summary>
    private IEnumerator delayTrigger(GameObject target)
    {
        yield return new WaitForSeconds(delayTime);
        target.SetActive(triggerAction == TriggerAction.ENABLE);
    }

    [Tooltip("Which tag to trigger collisions")]
    public string triggerWithTag = "Player";

    private void OnTriggerEnter(Collider other)
    {
		// A missing target makes the zone ignore everything and keeps it armed.
		if (target && !hasBeenTriggered && other.tag == triggerWithTag)
        {
            // With a delay the action is queued and the flag is set at once, so a second entry
            // during the wait cannot queue it again.
            if (addDelay)
            {
                Debug.Log("Trigger delayed event: " + triggerAction.ToString() + " object:" + target.name);
                StartCoroutine(delayTrigger(target));
            }
            else
            {
                target.SetActive(triggerAction == TriggerAction.ENABLE);
                Debug.Log("Trigger event: " + triggerAction.ToString() + " object:" + target.name);
            }
            // Set in both branches so the trigger fires once per lifetime; it is never reset here.
            hasBeenTriggered = true;
        }
	}

    private BoxCollider _collider;
    public bool drawGizmos = true;
    public Color gizmoColor = Color.red;

    void OnDrawGizmos() {
        if (drawGizmos) {
            if (!_collider) {
                _collider = GetComponent<BoxCollider>();
            }
            Gizmos.color = gizmoColor;
            // Draws at the transform position with the collider's local size, ignoring the
            // collider's centre offset and the object's scale.
            Gizmos.DrawCube(transform.position, _collider.size);
        }
    }

    public bool addDelay = false;
    public float delayTime;
}
