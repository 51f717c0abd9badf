/*
 * Waits delayTime seconds after Start, then spawns howManyBalls copies of ballPrefab at random
 * points inside a box of size volume around center. Each ball starts inactive and gets a random
 * uniform scale, a random material, a light coloured to match that material, and a random audio
 * clip. Each ball has its own coroutine that turns it on after a random delay of up to
 * dropDuration, gives it a random mass and, if applyRandomForce is set, a random horizontal push.
 * The balls array links DropBalls to Update, where Space pushes every ball again and Escape quits.
 * SetGravity changes the scene-wide gravity only when something calls it.
 */
using System.Collections;
using UnityEngine;

public class BouncingBalls : MonoBehaviour
{
    [Header("ENDING CREDITS - ESCAPE TO QUIT")]
    public GameObject ballPrefab;
    /// <summary>
    /// Full size of the spawn box; DropBalls picks positions within plus or minus half of each axis
    /// around center.
    /// </summary>
    public Vector3 volume = new Vector3(100,100,100);
    public Vector3 center = new Vector3(100,100,100);
    public bool drawGizmos = true;
    public Color gizmoColor = Color.green;
    public int howManyBalls = 50;
    public float dropDuration = 3f;
    [Range (0,15)]
    public float delayTime = 3;
    /// <summary>
    /// Stays -1 until Start copies materials.Length; DropBalls uses it as the exclusive upper bound
    /// for the material index.
    /// </summary>
    private int nMaterials = -1;
    public Material[] materials;
    public AudioClip[] audioClips;
    /// <summary>
    /// Scale is drawn uniformly between ballScaleMin and ballScaleMax and used on all three axes;
    /// for example, min 1 and max 3 can give a ball 2.2 units across in each direction.
    /// </summary>
    [Range(1,5)]
    public float ballScaleMax = 1;
    [Range(1,3)]
    public float ballScaleMin = 1;

    public bool applyRandomForce = true;
    public Vector3 randomForce = Vector3.zero;
    public float randomForceMag = 15;
    public ForceMode randomForceMode = ForceMode.Acceleration;

    /// <summary>
    /// Used only by SetGravity, as the y component of Physics.gravity.
    /// </summary>
    public float gravityMagnitude = -20;

	void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Debug.Log("Quitting Application");
            Application.Quit();
            return;
        }

        // balls stays null until DropBalls runs after delayTime, so pressing Space before the drop
        // does nothing.
        if (Input.GetKeyDown(KeyCode.Space) && balls != null) {
            for (int i=0; i< balls.Length; i++) {
                ApplyRandomForce(balls[i]);
            }
        }
    }

    /// <summary>
    /// Filled by DropBalls, including balls whose enable delay has not yet passed.
    /// </summary>
    private GameObject[] balls;
    void OnDrawGizmos() {
        if (drawGizmos) {
            Gizmos.color = gizmoColor;
            Gizmos.DrawCube(center, volume);
        }
    }

    void Start() {
        nMaterials = materials.Length;

        StartCoroutine(WaitAndTrigger());
    }

    public void SetGravity()
    {
        // Physics.gravity is global, so this affects every rigidbody in the scene, not only the
        // balls.
        Physics.gravity = new Vector3(0, gravityMagnitude, 0);
    }

    IEnumerator WaitAndTrigger()
    {
        yield return new WaitForSeconds(delayTime);
        DropBalls();
    }

    void ApplyRandomForce(GameObject ball) {
        Rigidbody _b = ball.GetComponent<Rigidbody>();
        // The random direction lies on the XZ plane, so the push never lifts or presses down a
        // ball. If both random values come out zero, normalized returns a zero vector and no force
        // is added.
        Vector3 _f = new Vector3(Random.Range(-1f,1f), 0, Random.Range(-1f,1f)).normalized;
        // Magnitude is uniform between 0 and randomForceMag; with 15, a push can be anywhere from
        // nothing up to 15.
        _f *= Random.Range(0, randomForceMag);
        // With ForceMode.Acceleration, the random mass is ignored; with Force or Impulse, a 5-mass
        // ball moves a fifth as much as a 1-mass ball.
        _b.AddForce(_f, randomForceMode);

    }

    /// <summary>
    /// Mass and push are applied only after SetActive, once the ball is live in the physics scene.
    /// </summary>
    IEnumerator WaitAndEnable(GameObject ball, float delay) {
        yield return new WaitForSeconds(delay);
        ball.SetActive(true);
        ball.GetComponent<Rigidbody>().mass = Random.Range(1f,5f);
        if (applyRandomForce) ApplyRandomForce(ball);
    }

    void DropBalls() {
        // A new array is made on every call; balls from an earlier call stay in the scene but
        // Space can no longer reach them.
        balls = new GameObject[howManyBalls];
        for (int i=0; i<howManyBalls; i++) {
            GameObject _ball = Instantiate(ballPrefab);
            // Kept inactive so it does not fall or collide before its own delay ends.
            _ball.SetActive(false);
            balls[i] = _ball;
            // With volume.x 100 and center.x 100, x ends up between 50 and 150.
            float _x = Random.Range(-volume.x/2.0f, volume.x/2.0f);
            float _y = Random.Range(-volume.y/2.0f, volume.y/2.0f);
            float _z = Random.Range(-volume.z/2.0f, volume.z/2.0f);
            Vector3 _pos = new Vector3(_x,_y,_z)+center;
            _ball.transform.position = _pos;
            float _s = Random.Range(ballScaleMin, ballScaleMax);
            _ball.transform.localScale = new Vector3(_s,_s,_s);
            MeshRenderer _meshRenderer = _ball.GetComponent<MeshRenderer>();
            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to nMaterials - 1.
            _meshRenderer.material = materials[Random.Range(0,nMaterials)];
            // The child light takes the chosen material's colour so each ball glows in its own
            // tint.
            _ball.GetComponentInChildren<Light>().color = _meshRenderer.material.color;
            // Set sound
            int _audioIndex = Random.Range(0,audioClips.Length);
            _ball.GetComponentInChildren<AudioSource>().clip = audioClips[_audioIndex];
            // Each ball gets an independent delay between 0 and dropDuration, so the drop is
            // spread over that window.
            StartCoroutine(WaitAndEnable(_ball, Random.Range(0, dropDuration)));
        }
    }
}
