/*
 * When a collider tagged Player enters this trigger, its PlayerController is moved to
 * teleportTarget's position and rotation. An arrival and a departure one-shot sound are played
 * where both clip and source are set. If destroyAfterTeleport is on, the teleporter object is
 * removed one second later. Gizmos draw spheres of the entry radius at both ends and a line
 * between them.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{
    [Tooltip("Where to teleport to")]
    public Transform teleportTarget;
    [Tooltip("Destroy teleporter after use?")]
    public bool destroyAfterTeleport = true;
    public AudioClip teleporterInSound;
    public AudioClip teleporterOutSound;
    public AudioSource teleporterInSource;
    public AudioSource teleporterOutSource;

    [Header("Gizmos")]
    public bool drawGizmos = true;
    public Color gizmoTeleportColor = Color.green;
    public Color gizmoTargetColor = Color.blue;

    [ReadOnly] [SerializeField]
    private SphereCollider teleporterEntry;

	void OnTriggerEnter(Collider other) {
        // Only objects tagged player are teleported
        if (other.gameObject.tag == "Player") {
            Debug.Log(name+" -- player trigger");

            // The entering collider must carry a PlayerController; Teleport disables its
            // CharacterController around the move.
            other.GetComponent<PlayerController>().Teleport(teleportTarget);

            // Each sound needs both its clip and its source; either pair can be left empty on its
            // own.
            if (teleporterInSound && teleporterInSource) {
                teleporterInSource.PlayOneShot(teleporterInSound);
            }

            if (teleporterOutSound && teleporterOutSource) {
                teleporterOutSource.PlayOneShot(teleporterOutSound);
            }

            if(destroyAfterTeleport) {
                Debug.Log("Destroying teleporter");
                Destroy(gameObject, 1);
            }
        }
	}
    
	void OnDrawGizmos() {
        if (drawGizmos) {
            if (!teleporterEntry) {
                teleporterEntry = GetComponent<SphereCollider>();
            }
            Gizmos.color = gizmoTeleportColor;
            // The collider's local radius is used, without the transform's scale.
            Gizmos.DrawSphere(transform.position, teleporterEntry.radius);
            if (teleportTarget) {
                Gizmos.color = gizmoTargetColor;
                Gizmos.DrawSphere(teleportTarget.position, teleporterEntry.radius);
                Gizmos.color = Color.black;
                Gizmos.DrawLine(transform.position, teleportTarget.transform.position);
            }
        }
    }
}
