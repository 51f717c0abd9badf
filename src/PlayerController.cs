/*
 * A first-person player is driven from LateUpdate each frame. Mouse input builds a clamped camera
 * pitch and a free yaw, keyboard input moves the CharacterController relative to that yaw, and
 * keys handle quit, respawn, scene loading and numbered sound probes. A left click casts a
 * distance probe. The footstep clip comes from the tag of the floor found by a short downward
 * raycast. The clip is swapped only when the ground material changes, and playback is paused or
 * resumed depending on whether the player is grounded and moving. Awake prepares audio, and Start
 * records the pose that Respawn restores. Both Teleport overloads disable the controller while the
 * transform is written.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class FootstepClipDict
{
    [SerializeField]
    private GroundMaterial groundMaterialType;
    [SerializeField]
    private AudioClip audioClipReference;
    [SerializeField]
    private Dictionary<GroundMaterial, AudioClip> dictionary;
}

/*
+ Sound probing by player
+ Footsteps sounds generation
+ Footsteps based on object tag
+ Read keys and move player
+ Mouse directional keys
+ MAtching userinput to mouse orientation
+ Distance meters probing with left click
+ CharacterController
*/

[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
    [Header("Component References")]
    [Tooltip("Player camera")]
    public Camera mainCamera;
    [Tooltip("Audio source for sound probing")]
    public AudioSource probeAudioSource;
    public AudioSource footstepAudioSource;
    /// <summary>
    /// Set and cleared only by PlayFootsteps; SetNewFootSound reads it to decide whether to restart
    /// playback after swapping clips.
    /// </summary>
    [ReadOnly] [Tooltip("Read only var to check if footsteps are playing")]
    public bool footstepsPlaying = false;
    [Tooltip("Layer of floor objects")]
    public LayerMask floorLayerMask;
    [ReadOnly]
    public GroundMaterial currentGroundMaterial;
    public GroundMaterial defaultGroundMaterial;
    [Header("Footsteps (use tags on floor objects)")]
    public bool playFootstepSounds = true;
    public AudioClip footsteps_concrete;
    public AudioClip footsteps_mud;
    public AudioClip footsteps_wood;
    public AudioClip footsteps_leaves;
    public AudioClip footsteps_soil;
    [Range(50, 300)]
    [Tooltip("Max distance for distance probing")]
    public float distanceProbeMaxDist = 150;
    [SerializeField]
    public Dictionary<GroundMaterial, AudioClip> footstepAudioclips;
    [Header("Audio probes (press 1-4 to trigger sounds; 0 to stop.)")]
    public AudioClip[] probeClips;
    /// <summary>
    /// Cached in Awake; SoundProbe checks key indices against it.
    /// </summary>
    private int nProbeClips;
    public bool makeSphereProbes = false;

    private CharacterController characterController;

    [Header("Movement properties")]
    [ReadOnly] [SerializeField]
    [Tooltip("Is the player moving")]
    bool isMoving = false;
    [Range(1,5)]
    [Tooltip("How fast the player moves.")]
    public float movementSpeed = 2.5f;
    [Range(1.1f, 2)]
    [Tooltip("Run speed as ratio of normal movement speed.")]
    public float runSpeedRatio = 1.5f;
    [Tooltip("Disable Player Movement")]
    public bool blockMovement = false;
    [Tooltip("How fast the camera rotates.")]
    [Range(1,3)]
    public float mouseSensitivity = 2.0f; //how fast the camera rotates
    /// <summary>
    /// Pitch in degrees, accumulated from mouse Y and clamped to plus or minus clampAngleDegrees.
    /// </summary>
    private float rotationX = 0;
    /// <summary>
    /// Yaw in degrees, accumulated from mouse X with no bounds.
    /// </summary>
    private float rotationY = 0;
    private const float clampAngleDegrees = 80;

    [Header("Scene management")]
    [SerializeField]
    [ReadOnly]
    private int thisSceneIndex = -1;
    [Tooltip("Index of scene to load (>=0)")]
    public int sceneToLoad = -1;
    public KeyCode loadSceneKey = KeyCode.Return;

    Vector3 initialPos;
    Quaternion initialRot;
    /// <summary>
    /// Camera local Euler angles at Start, with pitch shifted into the range -180 to 180 so it
    /// matches the clamp.
    /// </summary>
    Vector3 initialCameraRot;

    [Header("Gizmos")]
    public bool drawGizmos = true;
    public Color gizmoColor = Color.magenta;

    void OnDrawGizmos() {
        if (drawGizmos) {
            if (!characterController) {
                characterController = GetComponent<CharacterController>();
            }
            Gizmos.color = gizmoColor;
            // Shows the controller's collision radius at its center offset.
            Gizmos.DrawSphere(transform.position + characterController.center, characterController.radius);
        }
    }

	/// <summary>
	/// Runs before any Start and before the first LateUpdate, so the footstep source already has a
	/// clip when PlayFootsteps first plays it.
	/// </summary>
	void Awake() {
        InitializeAudio();
        GetSceneInfo();
    }

    void GetSceneInfo() {
        thisSceneIndex = SceneManager.GetActiveScene().buildIndex;
    }

    void InitializeAudio() {
        nProbeClips = probeClips.Length;
        currentGroundMaterial = defaultGroundMaterial;
        // Needed because PlayFootsteps swaps the clip only on a material change; while standing on
        // default ground, this is the only clip the source ever gets.
        footstepAudioSource.clip = GetFootstepSound(defaultGroundMaterial);
    }

    void Start() {
        initialPos = transform.position;
        initialRot = transform.rotation;
        initialCameraRot = mainCamera.transform.localRotation.eulerAngles;
        // Euler angles come in 0..360, so a slight upward pitch of 345 is taken as -15 for the clamp.
        if (initialCameraRot.x > 180) {
            initialCameraRot.x -= 360;
        }

        // Assigned here even if OnDrawGizmos already cached it in the editor, since runtime code
        // depends on it.
        characterController = GetComponent<CharacterController>();
        // Seeding the accumulators from the camera keeps the first LateUpdate from snapping the
        // view to zero.
        rotationX = initialCameraRot.x;
        rotationY = initialCameraRot.y;
        SetCursorLock(true);
    }

    void Respawn() {
        Debug.Log("Respawning player to initial position...");
        Teleport(initialPos, initialRot);
        // Look angles are reset too; otherwise the next LateUpdate would put the old camera angles
        // back.
        rotationX = initialCameraRot.x;
        rotationY = initialCameraRot.y;
    }

    void SoundProbe() {
        // -1 means no probe key this frame.
        int _id = -1;
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            _id = 0;
        } else if (Input.GetKeyDown(KeyCode.Alpha2)) {
            _id = 1;
        } else if (Input.GetKeyDown(KeyCode.Alpha3)) {
            _id = 2;
        } else if (Input.GetKeyDown(KeyCode.Alpha4)) {
            _id = 3;
        } else if(Input.GetKeyDown(KeyCode.Alpha0)) {
            // Key 0 only stops playback; _id stays -1, so no new clip starts.
            probeAudioSource.Stop();
        }

        if (_id >=0) {
            // With two clips assigned, key 3 gives _id 2 and only logs a warning.
            if (nProbeClips>_id) {
                if (probeAudioSource.isPlaying) {
                    probeAudioSource.Stop();
                }
                probeAudioSource.PlayOneShot(probeClips[_id]);
            } else {
                Debug.LogWarning("No probe audio clip at index " + _id);
            }
        }
    }

    void LateUpdate() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Debug.Log("Quit built game");
            SetCursorLock(false);
            // The cursor is unlocked first so it is usable again if the application keeps running.
            Application.Quit();
        }

        if (Input.GetKeyDown(KeyCode.R)) {
            Respawn();
        }

        float _mouseX = Input.GetAxis("Mouse X");
        // Negated so moving the mouse up lowers the pitch angle, which tilts the camera upward.
        float _mouseY = -Input.GetAxis("Mouse Y");

        if (Input.touchCount > 0) {
            // On the frame a touch begins, the look deltas are zeroed so the jump to the touch
            // point does not spin the camera.
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                _mouseX = 0;
                _mouseY = 0;
            }
        }

        rotationX += mouseSensitivity * _mouseY;
        // With sensitivity 2, a mouse X of 1.5 adds 3 degrees of yaw.
        rotationY += mouseSensitivity * _mouseX;

        rotationX = Mathf.Clamp(rotationX, -clampAngleDegrees, clampAngleDegrees);

        // Only the camera rotates; the player's own transform keeps its rotation, so movement
        // direction comes from rotationY instead.
        mainCamera.transform.localRotation = Quaternion.Euler(rotationX, rotationY, 0);

        if (!blockMovement) {
            float _xAxis = Input.GetAxis("Horizontal");
            float _yAxis = Input.GetAxis("Vertical");
            Vector3 _moveDirection = new Vector3(_xAxis, 0, _yAxis);
            // Input is turned by the camera's yaw alone, so looking up or down does not slow
            // walking.
            _moveDirection = Quaternion.Euler(0, rotationY, 0) * _moveDirection;
            _moveDirection.y = 0;

            // Shift is checked every frame, so running lasts only while it is held.
            float _speed = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ? movementSpeed * runSpeedRatio : movementSpeed;
            // Skipped while Teleport has the controller disabled.
            if (characterController.enabled) {
                // SimpleMove takes a speed in units per second, applies gravity itself and ignores
                // y, so no deltaTime scaling is used here.
                characterController.SimpleMove(_speed * _moveDirection);
            }
        }

        if (Input.GetKeyDown(loadSceneKey)) {
            if (sceneToLoad >= 0) {
                Debug.Log("Loading scene number:"+sceneToLoad);
                // Single mode unloads the current scene, including this player.
                SceneManager.LoadScene(sceneToLoad, LoadSceneMode.Single);
            } else {
                Debug.Log("Invalid scene number...->"+sceneToLoad);
            }
        }

        if (Input.GetMouseButtonDown(0)) {
            DistanceProbe();
        }

        // Sound probe and footsteps run after movement, so footsteps see this frame's move.
        SoundProbe();

        if (playFootstepSounds) {
            PlayFootsteps();
        }
    }
    
    /// <summary>
    /// Stops, swaps the clip, and resumes only if the player was walking, so a standing player
    /// stays silent.
    /// </summary>
    void SetNewFootSound(AudioClip clip) {
        footstepAudioSource.Stop();
        footstepAudioSource.clip = clip;
        if (footstepsPlaying) {
            footstepAudioSource.Play();
        }
    }

    AudioClip GetFootstepSound(GroundMaterial mat) {
        switch (mat)
        {
            case GroundMaterial.Concrete:
                return footsteps_concrete;
            case GroundMaterial.Mud:
                return footsteps_mud;
            case GroundMaterial.Soil:
                return footsteps_soil;
            case GroundMaterial.Leaves:
                return footsteps_leaves;
            case GroundMaterial.Wood:
                return footsteps_wood;
            // Materials with no case of their own use the concrete clip.
            default:
                return footsteps_concrete;
            }
    }

    Vector3 GetPlayerMidPoint() {
        return transform.position + transform.up * characterController.height * 0.5f;
    }

    void DistanceProbe() {
        RaycastHit _hitInfo;
        // Casts from Camera.main rather than mainCamera, up to distanceProbeMaxDist.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out _hitInfo, distanceProbeMaxDist)) {
            Debug.Log("Hit: " + _hitInfo.collider.name + "at " + _hitInfo.distance + " meters (Distance probe hit)");
            if (makeSphereProbes) {
                GameObject _marker = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                _marker.name = "Distance probe";
                _marker.transform.position = _hitInfo.point;
                // The marker sphere is removed after 5 seconds.
                Destroy(_marker, 5);
            }
        } else {
            Debug.Log("Raycasting found nothing (Distance probe) with max distance: " + distanceProbeMaxDist);
        }
    }

    void PlayFootsteps() {
        RaycastHit _hitInfo;
        // Stays empty when the ray hits nothing, which leads to the default branch.
        string _tagFloor = "";
        // The ray starts 1 unit above the player's position and is 2 units long, so it reaches 1
        // unit below the feet position on floor layers only.
        if (Physics.Raycast(transform.position + transform.up, -transform.up, out _hitInfo, 2f, floorLayerMask)) {
            _tagFloor = _hitInfo.collider.gameObject.tag;
        }

        GroundMaterial _g = defaultGroundMaterial;

        // Floor tags decide the sound; missing or unknown tags fall back to defaultGroundMaterial.
        switch (_tagFloor) {
            case "Concrete":
                _g = GroundMaterial.Concrete;
                if (_g != currentGroundMaterial) {
                    currentGroundMaterial = _g;
                    SetNewFootSound(footsteps_concrete);
                }
                break;
            case "Wood":
                _g = GroundMaterial.Wood;
                if (_g != currentGroundMaterial) {
                    currentGroundMaterial = _g;
                    SetNewFootSound(footsteps_wood);
                }
                break;
            case "Leaves":
                _g = GroundMaterial.Leaves;
                if (_g != currentGroundMaterial) {
                    currentGroundMaterial = _g;
                    SetNewFootSound(footsteps_leaves);
                }
                break;
            case "Mud":
                _g = GroundMaterial.Mud;
                if (_g != currentGroundMaterial) {
                    currentGroundMaterial = _g;
                    SetNewFootSound(footsteps_mud);
                }
                break;
            case "Soil":
                _g = GroundMaterial.Soil;
                if (_g != currentGroundMaterial) {
                    currentGroundMaterial = _g;
                    SetNewFootSound(footsteps_soil);
                }
                break;
            default:
                _g = defaultGroundMaterial;
                if (_g != currentGroundMaterial) {
                    currentGroundMaterial = _g;
                    // Default ground gets its clip through GetFootstepSound, like the initial clip
                    // set in InitializeAudio.
                    SetNewFootSound(GetFootstepSound(_g));
                }
                break;
        }

        isMoving = characterController.velocity.sqrMagnitude > 0.1f;

        // Play is called only when walking begins and Pause only when it ends, not every frame.
        if (characterController.isGrounded && isMoving) {
            if (!footstepsPlaying) {
                footstepAudioSource.Play();
                footstepsPlaying = true;
            }
        } else {
            if (footstepsPlaying) {
                footstepsPlaying = false;
                footstepAudioSource.Pause();
            }
        } 
    }

    void SetCursorLock(bool lockCursor) {
        if (lockCursor) {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        } else {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    /// <summary>
    /// While a CharacterController is enabled it can override direct transform writes, so it is
    /// turned off around the move.
    /// </summary>
    public void Teleport(Transform teleportTarget) {
        characterController.enabled = false;
        transform.position = teleportTarget.position;
        transform.rotation = teleportTarget.rotation;
        characterController.enabled = true;
    }

    public void Teleport(Vector3 position, Quaternion rotation) {
        characterController.enabled = false;
        transform.position = position;
        transform.rotation = rotation;
        characterController.enabled = true;
    }
}
