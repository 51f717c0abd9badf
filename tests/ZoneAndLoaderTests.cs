/*
 * These tests cover the level's zones and the scene loaders. Most load scene 1 through Level, walk
 * the player into a zone with Enter, and check printed lines, object state or the active build
 * index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ZoneAndLoaderTests : SceneTest
{
    [Fact]
    public void TeleporterMovesThePlayerPlaysBothSoundsAndIsGoneASecondLater() {
        PlayerController _player = Level();
        Teleporter _teleporter = Object.FindObjectOfType<Teleporter>();
        _player.Teleport(new Vector3(0, 0, 17), Quaternion.identity);
        Frames(1);
        // At z 17 the player is inside the teleporter, which moves it to z 26 within the same
        // frame.
        Assert.Equal("(0.00, 0.00, 26.00)", _player.transform.position.ToString());
        Assert.Contains("[speaker] Teleporter plays teleport in once", Printed);
        Assert.Contains("[speaker] Teleport Exit plays teleport out once", Printed);
        // At 0.92 s after the teleport the teleporter still exists; at 1.12 s it is gone.
        Frames(45);
        Assert.True(_teleporter);
        Frames(10);
        Assert.False(_teleporter);
    }

    [Fact]
    public void SoundZonePlaysOnceOrEachTimeForThePlayerOrForAnyoneWhenAsked() {
        PlayerController _player = Level();
        SoundTrigger _trigger = Object.FindObjectOfType<SoundTrigger>();
        AudioSource _source = _trigger.audioSource;
        _trigger.audioSource = null;
        Enter(_player, 8);
        Assert.Contains("No Audio source reference found in :Sound Zone", Printed);
        _trigger.audioSource = _source;
        // Without triggerMultipleTimes, the second entry plays nothing. Once the player is
        // untagged, only collideWithEverything lets the zone play.
        Enter(_player, 8);
        Enter(_player, 8);
        Assert.Equal(1, Count("Sound Zone plays"));
        _trigger.triggerMultipleTimes = true;
        Enter(_player, 8);
        _player.tag = "Untagged";
        Enter(_player, 8);
        Assert.Equal(2, Count("Sound Zone plays"));
        _trigger.collideWithEverything = true;
        Enter(_player, 8);
        Assert.Equal(3, Count("Sound Zone plays"));
    }

    [Fact]
    public void GenericZoneSwitchesItsTargetOnceForItsTagAfterTheDelayOrAtOnce() {
        PlayerController _player = Level();
        GenericTrigger _trigger = Object.FindObjectOfType<GenericTrigger>();
        _trigger.triggerWithTag = "Hero";
        // The zone ignores a player whose tag does not match. With the right tag it fires once and
        // enables Door only after a delay.
        Enter(_player, 12);
        _trigger.triggerWithTag = "Player";
        Enter(_player, 12);
        Assert.Equal(1, Count("Trigger delayed event: ENABLE object:Door"));
        Assert.False(_trigger.target.activeSelf);
        Frames(26);
        Assert.True(_trigger.target.activeSelf);
        _trigger.target.SetActive(false);
        Enter(_player, 12);
        Frames(26);
        Assert.False(_trigger.target.activeSelf);

        // This zone acts within Enter itself, since no frame runs before the check.
        GenericTrigger _direct = Scenes.Box("Zone", new Vector3(0, 0.75f, 3), new Vector3(4, 1.5f, 1), true).AddComponent<GenericTrigger>();
        _direct.target = _trigger.gameObject;
        _direct.triggerAction = TriggerAction.DISABLE;
        Enter(_player, 3);
        Assert.False(_trigger.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerZoneLoadsItsSceneOrReportsANegativeIndex() {
        PlayerController _player = Level();
        PlayerTrigger _trigger = Object.FindObjectOfType<PlayerTrigger>();
        _trigger.sceneToLoad = -1;
        Enter(_player, 32);
        Assert.Contains("Exit Zone collision with player", Printed);
        Assert.Contains("Error, invalid scene index", Printed);
        _trigger.sceneToLoad = 2;
        Enter(_player, 32);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LoadLevelDelayLoadsOnceTheDelayHasPassedInItsMode() {
        SceneManager.LoadScene(0);
        Frames(1);
        LoadLevelDelay _loader = Object.FindObjectOfType<LoadLevelDelay>();
        // By frame 56, single mode has replaced scene 0, loader included, with scene 1.
        Frames(55);
        Assert.False(_loader);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        SceneManager.LoadScene(0);
        Frames(1);
        _loader = Object.FindObjectOfType<LoadLevelDelay>();
        // In additive mode, scene 1 is added between frame 46 and frame 66, and scene 0's loader
        // stays.
        _loader.loadMode = LoadSceneMode.Additive;
        Frames(45);
        Assert.Null(Object.FindObjectOfType<PlayerController>());
        Frames(20);
        Assert.Single(Object.FindObjectsOfType<PlayerController>());
        Assert.True(_loader);
    }

    [Fact]
    public void LevelLoaderLoadsTheNextLevelUnlessNegative() {
        LevelLoader _loader = new GameObject("Loader").AddComponent<LevelLoader>();
        _loader.LoadNextLevel();
        Frames(1);
        // Before sceneToLoad is set, LoadNextLevel leaves the active index at -1.
        Assert.Equal(-1, SceneManager.GetActiveScene().buildIndex);
        _loader.sceneToLoad = 2;
        _loader.LoadNextLevel();
        Frames(1);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }
}
