using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ZoneAndLoaderTests : SceneTest
{
    [Fact]
    public void TeleporterMovesThePlayerPlaysBothSoundsAndIsGoneASecondLater() {
        PlayerController _player = Scenes.Player(Vector3.zero);
        GameObject _exit = new GameObject("Exit");
        _exit.transform.position = new Vector3(0, 0, 20);
        _exit.transform.rotation = Quaternion.Euler(0, 180, 0);
        GameObject _entry = new GameObject("Teleporter");
        _entry.transform.position = new Vector3(0, 0.5f, 3);
        _entry.AddComponent<SphereCollider>().isTrigger = true;
        Teleporter _teleporter = _entry.AddComponent<Teleporter>();
        _teleporter.teleportTarget = _exit.transform;
        _teleporter.teleporterInSound = Scenes.Clip("in");
        _teleporter.teleporterOutSound = Scenes.Clip("out");
        _teleporter.teleporterInSource = _entry.AddComponent<AudioSource>();
        _teleporter.teleporterOutSource = _exit.AddComponent<AudioSource>();
        Frames(60, KeyCode.W);
        Assert.InRange(_player.transform.position.z, 20, 21);
        Assert.Equal(180, _player.transform.rotation.eulerAngles.y, 2);
        Assert.Contains("[speaker] Teleporter plays in once", Printed);
        Assert.Contains("[speaker] Exit plays out once", Printed);
        Assert.True(_teleporter);
        Frames(50);
        Assert.False(_teleporter);
    }

    [Fact]
    public void SoundZonePlaysOnceOrEachTimeForThePlayerOrForAnyoneWhenAsked() {
        PlayerController _player = Scenes.Player(Vector3.zero);
        GameObject _zone = Zone("Zone");
        SoundTrigger _trigger = _zone.AddComponent<SoundTrigger>();
        Enter(_player);
        Assert.Contains("No Audio source reference found in :Zone", Printed);
        _trigger.audioSource = _zone.AddComponent<AudioSource>();
        Enter(_player);
        Enter(_player);
        Assert.Equal(1, Count("Zone plays"));
        _trigger.triggerMultipleTimes = true;
        Enter(_player);
        _player.tag = "Untagged";
        Enter(_player);
        Assert.Equal(2, Count("Zone plays"));
        _trigger.collideWithEverything = true;
        Enter(_player);
        Assert.Equal(3, Count("Zone plays"));
    }

    [Fact]
    public void GenericZoneSwitchesItsTargetOnceForItsTagAtOnceOrAfterTheDelay() {
        PlayerController _player = Scenes.Player(Vector3.zero);
        GameObject _door = new GameObject("Door");
        GenericTrigger _trigger = Zone("Zone").AddComponent<GenericTrigger>();
        _trigger.target = _door;
        _trigger.triggerAction = TriggerAction.DISABLE;
        _trigger.triggerWithTag = "Hero";
        Enter(_player);
        Assert.True(_door.activeSelf);
        _trigger.triggerWithTag = "Player";
        Enter(_player);
        Assert.False(_door.activeSelf);
        _door.SetActive(true);
        Enter(_player);
        Assert.True(_door.activeSelf);

        GameObject _lamp = new GameObject("Lamp");
        _lamp.SetActive(false);
        GenericTrigger _delayed = Zone("Delayed Zone").AddComponent<GenericTrigger>();
        _delayed.target = _lamp;
        _delayed.addDelay = true;
        _delayed.delayTime = 0.5f;
        Enter(_player);
        Assert.Contains("Trigger delayed event: ENABLE object:Lamp", Printed);
        Assert.False(_lamp.activeSelf);
        Frames(26);
        Assert.True(_lamp.activeSelf);
    }

    [Fact]
    public void PlayerZoneLoadsItsSceneOrReportsANegativeIndex() {
        bool _built = false;
        Engine.scenes.Add(() => _built = true);
        PlayerController _player = Scenes.Player(Vector3.zero);
        PlayerTrigger _trigger = Zone("Exit").AddComponent<PlayerTrigger>();
        Enter(_player);
        Assert.Contains("Exit collision with player", Printed);
        Assert.Contains("Error, invalid scene index", Printed);
        _trigger.sceneToLoad = 0;
        Enter(_player);
        Assert.True(_built);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LoadLevelDelayLoadsOnceTheDelayHasPassedInItsMode() {
        int _builds = 0;
        Engine.scenes.Add(() => _builds++);
        LoadLevelDelay _loader = new GameObject("Splash").AddComponent<LoadLevelDelay>();
        _loader.sceneToLoad = 0;
        _loader.loadLevelDelay = 0.5f;
        _loader.loadMode = LoadSceneMode.Additive;
        Frames(20);
        Assert.Equal(0, _builds);
        Frames(10);
        Assert.True(_builds > 0);
        Assert.True(_loader);
        _loader.loadMode = LoadSceneMode.Single;
        Frames(1);
        Assert.False(_loader);
    }

    [Fact]
    public void LevelLoaderLoadsTheNextLevelUnlessNegative() {
        bool _built = false;
        Engine.scenes.Add(() => _built = true);
        LevelLoader _loader = new GameObject("Loader").AddComponent<LevelLoader>();
        _loader.LoadNextLevel();
        Frames(1);
        Assert.False(_built);
        _loader.sceneToLoad = 0;
        _loader.LoadNextLevel();
        Frames(1);
        Assert.True(_built);
    }
}
