/*
 * Builds the build's three scenes in code, each as an action that creates its objects when the
 * scene loads. Register adds the actions to Engine.scenes, and the order of those calls sets the
 * build indices: Splash is 0, Level 1 and Credits 2. Splash hands off to index 1. Level holds the
 * player, the floors, the trigger zones and a zone that loads index 2, and Credits drops balls and
 * places clouds. Box and Clip are the shared helpers that give every scene its box colliders and
 * named audio clips.
 */
using UnityEngine;

/// <summary>
/// The build's scenes as the scene files would hold them: objects, components and the values set in
/// the inspector. Scene data only.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The floors in Level use this layer, and Player turns it into the mask 1 &lt;&lt; 8 = 256.
    /// The wall and the trigger zones stay on layer 0, so they fall outside that mask.
    /// </summary>
    public const int FloorLayer = 8;

    /// <summary>
    /// The order of these calls is the build index. Swapping two of them changes what LoadScene(0),
    /// the splash loader's 1 and the sceneToLoad values of 2 reach.
    /// </summary>
    public static void Register() {
        Engine.scenes.Add(Splash);
        Engine.scenes.Add(Level);
        Engine.scenes.Add(Credits);
    }

    public static AudioClip Clip(string name) {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// The position is the box's centre and the size its full extent. For example, the floors sit
    /// at y -0.5 with a height of 1, which puts their tops at y 0, where the player starts.
    /// </summary>
    public static GameObject Box(string name, Vector3 position, Vector3 size, bool isTrigger = false) {
        GameObject _box = new GameObject(name);
        _box.transform.position = position;
        BoxCollider _collider = _box.AddComponent<BoxCollider>();
        _collider.size = size;
        _collider.isTrigger = isTrigger;
        return _box;
    }

    static void Splash() {
        GameObject _splash = new GameObject("Splash");
        LoadLevelDelay _loader = _splash.AddComponent<LoadLevelDelay>();
        _loader.sceneToLoad = 1;
        _loader.loadLevelDelay = 1;
        _splash.AddComponent<FPS60>();
    }

    public static PlayerController Player(Vector3 position) {
        GameObject _player = new GameObject("Player") { tag = "Player" };
        _player.transform.position = position;
        PlayerController _controller = _player.AddComponent<PlayerController>();
        _player.GetComponent<CharacterController>().center = new Vector3(0, 1, 0);
        // The camera is parented before its localPosition is set, so the 1.6 is measured from the
        // player. With the player at the origin, the eye ends up at (0, 1.6, 0).
        GameObject _camera = new GameObject("Player Camera") { tag = "MainCamera" };
        _camera.transform.parent = _player.transform;
        _camera.transform.localPosition = new Vector3(0, 1.6f, 0);
        _controller.mainCamera = _camera.AddComponent<Camera>();
        _controller.probeAudioSource = _camera.AddComponent<AudioSource>();
        _controller.footstepAudioSource = _player.AddComponent<AudioSource>();
        _controller.footsteps_concrete = Clip("footsteps concrete");
        _controller.footsteps_mud = Clip("footsteps mud");
        _controller.footsteps_wood = Clip("footsteps wood");
        _controller.footsteps_leaves = Clip("footsteps leaves");
        _controller.footsteps_soil = Clip("footsteps soil");
        _controller.probeClips = new[] { Clip("probe sine"), Clip("probe noise"), Clip("probe clap"), Clip("probe voice") };
        _controller.floorLayerMask = 1 << FloorLayer;
        _controller.sceneToLoad = 2;
        return _controller;
    }

    /// <summary>
    /// Along z, the floors run -4 to 4 (Floor), 4 to 14 (Concrete) and 14 to 36 (Wood). The chime
    /// zone is at 8, the door zone at 12, the teleporter at 18 with an exit at 26, the exit zone at
    /// 32 and the wall at 40.
    /// </summary>
    static void Level() {
        PlayerController _player = Player(Vector3.zero);
        _player.defaultGroundMaterial = GroundMaterial.Soil;
        _player.makeSphereProbes = true;
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(10, 1, 8)).layer = FloorLayer;
        GameObject _concrete = Box("Concrete Floor", new Vector3(0, -0.5f, 9), new Vector3(10, 1, 10));
        _concrete.layer = FloorLayer;
        _concrete.tag = "Concrete";
        GameObject _wood = Box("Wood Floor", new Vector3(0, -0.5f, 25), new Vector3(10, 1, 22));
        _wood.layer = FloorLayer;
        _wood.tag = "Wood";
        Box("Wall", new Vector3(0, 2.5f, 40), new Vector3(10, 5, 1));

        GameObject _soundZone = Box("Sound Zone", new Vector3(0, 0.75f, 8), new Vector3(10, 1.5f, 1), true);
        SoundTrigger _sound = _soundZone.AddComponent<SoundTrigger>();
        _sound.audioSource = _soundZone.AddComponent<AudioSource>();
        _sound.audioSource.clip = Clip("chime");

        GameObject _door = new GameObject("Door");
        // Inactive objects are left out of the frame loop, so the door does nothing until the door
        // zone's ENABLE action turns it on, 0.5 s after that zone fires.
        _door.SetActive(false);
        GameObject _doorZone = Box("Door Zone", new Vector3(0, 0.75f, 12), new Vector3(10, 1.5f, 1), true);
        GenericTrigger _generic = _doorZone.AddComponent<GenericTrigger>();
        _generic.target = _door;
        _generic.triggerAction = TriggerAction.ENABLE;
        _generic.addDelay = true;
        _generic.delayTime = 0.5f;

        GameObject _exit = new GameObject("Teleport Exit");
        _exit.transform.position = new Vector3(0, 0, 26);
        GameObject _entry = new GameObject("Teleporter");
        _entry.transform.position = new Vector3(0, 0.5f, 18);
        SphereCollider _sphere = _entry.AddComponent<SphereCollider>();
        _sphere.radius = 1;
        _sphere.isTrigger = true;
        Teleporter _teleporter = _entry.AddComponent<Teleporter>();
        _teleporter.teleportTarget = _exit.transform;
        _teleporter.teleporterInSound = Clip("teleport in");
        _teleporter.teleporterOutSound = Clip("teleport out");
        _teleporter.teleporterInSource = _entry.AddComponent<AudioSource>();
        _teleporter.teleporterOutSource = _exit.AddComponent<AudioSource>();

        // The exit zone's PlayerTrigger points at build index 2, which is Credits.
        Box("Exit Zone", new Vector3(0, 0.75f, 32), new Vector3(10, 1.5f, 1), true).AddComponent<PlayerTrigger>().sceneToLoad = 2;
    }

    static void Credits() {
        GameObject _ball = new GameObject("Ball");
        _ball.AddComponent<SphereCollider>();
        _ball.AddComponent<Rigidbody>();
        _ball.AddComponent<MeshRenderer>();
        _ball.AddComponent<Light>();
        _ball.AddComponent<BallScript>().speaker = _ball.AddComponent<AudioSource>();
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
        BouncingBalls _balls = new GameObject("Ending Credits").AddComponent<BouncingBalls>();
        // Prefab takes the ball out of the scene's objects, so it gets no Awake or Update of its
        // own and serves only as the original that BouncingBalls clones.
        _balls.ballPrefab = Engine.Prefab(_ball);
        _balls.center = new Vector3(0, 10, 0);
        _balls.volume = new Vector3(10, 4, 10);
        _balls.howManyBalls = 5;
        _balls.delayTime = 1;
        _balls.dropDuration = 2;
        _balls.ballScaleMax = 2;
        _balls.materials = new[] { new Material { name = "Red", color = Color.red }, new Material { name = "Blue", color = Color.blue } };
        _balls.audioClips = new[] { Clip("bounce low"), Clip("bounce high") };

        // Pixel i goes to x = i % 4, y = i / 4. Green is 0.8 where i % 5 == 0, that is for i = 0,
        // 5, 10 and 15, the diagonal (0,0) to (3,3); every other pixel has 0.2.
        Texture2D _map = new Texture2D(4, 4);
        for (int i = 0; i < 16; i++) {
            _map.SetPixel(i % 4, i / 4, new Color(0, i % 5 == 0 ? 0.8f : 0.2f, 0.1f));
        }
        CloudsGenerator _clouds = new GameObject("Clouds").AddComponent<CloudsGenerator>();
        _clouds.HeightMap = _map;
        _clouds.StartPos = new Vector3(-50, 0, -50);
        _clouds.EndPos = new Vector3(50, 0, 50);
        _clouds.Prefabs = new[] { Engine.Prefab(new GameObject("Cloud")) };
    }
}
