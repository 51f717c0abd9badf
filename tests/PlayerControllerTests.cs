/*
 * This file holds the shared test base and the player controller tests. SceneTest's constructor
 * resets the engine, registers the scenes and sends Console into a StringWriter, so each test
 * starts empty and reads printed lines through Printed. Engine, input and console are static, so
 * the assembly attribute below turns off parallel runs, which would mix frames and output between
 * tests.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and build, and reads what the scripts print.</summary>
public abstract class SceneTest
{
    readonly StringWriter output = new StringWriter();
    protected string Printed => output.ToString();

    protected SceneTest() {
        Engine.Reset();
        Scenes.Register();
        System.Console.SetOut(output);
    }

    /// <summary>
    /// The given keys stay held for all count frames of 0.02 s each, so 50 frames make one second.
    /// </summary>
    protected static void Frames(int count, params KeyCode[] keys) {
        Input.Set(keys);
        for (int i = 0; i < count; i++) {
            Engine.Step(0.02f);
        }
    }

    protected static void Look(float mouseX, float mouseY) {
        Input.Set(new KeyCode[0], mouseX, mouseY);
        Engine.Step(0.02f);
    }

    /// <summary>Loads the level and returns its player.</summary>
    protected static PlayerController Level() {
        SceneManager.LoadScene(1);
        Frames(2);
        return Object.FindObjectOfType<PlayerController>();
    }

    /// <summary>Steps to 5 units before z, then to z.</summary>
    protected static void Enter(PlayerController player, float z) {
        player.Teleport(new Vector3(0, 0, z - 5), Quaternion.identity);
        Frames(1);
        player.Teleport(new Vector3(0, 0, z), Quaternion.identity);
        Frames(1);
    }

    /// <summary>
    /// A text found twice splits Printed into three pieces, giving 2.
    /// </summary>
    protected int Count(string text) {
        return Printed.Split(text).Length - 1;
    }
}

public class PlayerControllerTests : SceneTest
{
    [Fact]
    public void WalkFollowsTheCameraRunsWithShiftAndHoldsWhenBlocked() {
        PlayerController _player = Scenes.Player(Vector3.zero);
        // At 50 frames per second, walking covers 2.5 units a second, and shift adds 3.75 more.
        Frames(50, KeyCode.W);
        Assert.Equal(2.5f, _player.transform.position.z, 2);
        Frames(50, KeyCode.W, KeyCode.LeftShift);
        Assert.Equal(6.25f, _player.transform.position.z, 2);
        // 45 mouse units of yaw turn the camera 90 degrees, so W then moves along x. The pitch of
        // 30 that follows leaves the ground speed along x unchanged.
        Look(45, 0);
        Frames(50, KeyCode.W);
        Assert.Equal(2.5f, _player.transform.position.x, 2);
        Look(0, 30);
        Frames(50, KeyCode.W);
        Assert.Equal(5, _player.transform.position.x, 2);
        _player.blockMovement = true;
        Frames(50, KeyCode.D);
        Assert.Equal(5, _player.transform.position.x, 2);
    }

    [Fact]
    public void MouseTurnsTheCameraAndPitchStopsAtEightyDegrees() {
        Transform _camera = Scenes.Player(Vector3.zero).mainCamera.transform;
        // Each mouse unit turns 2 degrees, so 10 gives a yaw of 20. A pitch of 100 upward would be
        // 200 degrees but stops at -80, which eulerAngles reports as 280; a pitch of -200 stops at
        // 80.
        Look(10, 0);
        Assert.Equal(20, _camera.localRotation.eulerAngles.y, 2);
        Look(0, 100);
        Assert.Equal(280, _camera.localRotation.eulerAngles.x, 2);
        Look(0, -200);
        Assert.Equal(80, _camera.localRotation.eulerAngles.x, 2);
    }

    [Fact]
    public void FootstepsFollowTheFloorTagPlayWhileWalkingAndPauseOtherwise() {
        PlayerController _player = Scenes.Player(Vector3.zero);
        _player.defaultGroundMaterial = GroundMaterial.Leaves;
        string[] _tags = { "Wood", "Concrete", "Leaves", "Mud", "Soil", "Untagged" };
        Frames(1);
        for (int i = 0; i < _tags.Length; i++) {
            // Each floor is 1 high and centred at y -0.5, so its top lies at 0 under the player's
            // feet. The Untagged floor must fall back to the default Leaves clip.
            GameObject _floor = Scenes.Box(_tags[i], new Vector3(10 * i, -0.5f, 0), new Vector3(4, 1, 4));
            _floor.layer = Scenes.FloorLayer;
            _floor.tag = _tags[i];
            _player.Teleport(new Vector3(10 * i, 0, 0), Quaternion.identity);
            Frames(2, KeyCode.W);
            Assert.Equal(i < 5 ? "footsteps " + _tags[i].ToLower() : "footsteps leaves", _player.footstepAudioSource.clip.name);
        }
        Frames(1);
        Assert.False(_player.footstepAudioSource.isPlaying);
        Frames(1, KeyCode.W);
        Assert.True(_player.footstepAudioSource.isPlaying);
        // At x 100 there is no floor below, so the player is not grounded and the footsteps stop
        // even with W held.
        _player.Teleport(new Vector3(100, 0, 0), Quaternion.identity);
        Frames(2, KeyCode.W);
        Assert.False(_player.footstepAudioSource.isPlaying);
    }

    [Fact]
    public void NumberKeysPlayProbeClipsZeroStopsAndAMissingClipWarns() {
        PlayerController _player = Scenes.Player(Vector3.zero);
        _player.probeClips = new[] { Scenes.Clip("a"), Scenes.Clip("b"), Scenes.Clip("c") };
        Frames(1, KeyCode.Alpha1);
        Frames(1, KeyCode.Alpha3);
        Frames(1, KeyCode.Alpha4);
        Assert.Contains("Player Camera plays a once", Printed);
        Assert.Contains("Player Camera plays c once", Printed);
        Assert.EndsWith("Warning: No probe audio clip at index 3", Printed.Trim());
        Frames(1, KeyCode.Alpha0);
        Assert.EndsWith("Player Camera stops", Printed.Trim());
    }

    [Fact]
    public void ClickReportsTheHitWithinMaxDistanceAndMarksItForFiveSeconds() {
        PlayerController _player = Scenes.Player(Vector3.zero);
        _player.makeSphereProbes = true;
        _player.distanceProbeMaxDist = 9;
        // The wall's front face is at z 9.5, beyond a reach of 9 but within 150.
        Scenes.Box("Wall", new Vector3(0, 2, 10), new Vector3(4, 4, 1));
        Frames(1, KeyCode.Mouse0);
        Assert.EndsWith("Raycasting found nothing (Distance probe) with max distance: 9", Printed.Trim());
        _player.distanceProbeMaxDist = 150;
        Frames(1);
        Frames(1, KeyCode.Mouse0);
        Assert.EndsWith("Hit: Wallat 9.5 meters (Distance probe hit)", Printed.Trim());
        Frames(1);
        // The second click stops at 9, on the marker named Distance probe left at the first hit.
        // After 260 frames, or 5.2 s, the marker is gone and the wall is hit again.
        Frames(1, KeyCode.Mouse0);
        Assert.EndsWith("Hit: Distance probeat 9 meters (Distance probe hit)", Printed.Trim());
        Frames(260);
        Frames(1, KeyCode.Mouse0);
        Assert.Equal(2, Count("Hit: Wallat 9.5 meters"));
    }

    [Fact]
    public void ReturnLoadsTheSceneToLoadAndANegativeIndexIsInvalid() {
        PlayerController _player = Scenes.Player(Vector3.zero);
        _player.sceneToLoad = -1;
        Frames(1, KeyCode.Return);
        Assert.Contains("Invalid scene number...->-1", Printed);
        _player.sceneToLoad = 2;
        Frames(1);
        Frames(1, KeyCode.Return);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        // The load destroys the player, so it compares false.
        Assert.False(_player);
    }

    [Fact]
    public void TeleportMovesThePlayerRRespawnsAndEscapeFreesTheCursorAndQuits() {
        PlayerController _player = Scenes.Player(Vector3.zero);
        Frames(1);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Transform _target = new GameObject("Target").transform;
        _target.position = new Vector3(5, 0, 5);
        _target.rotation = Quaternion.Euler(0, 90, 0);
        _player.Teleport(_target);
        Assert.Equal("(5.00, 0.00, 5.00)", _player.transform.position.ToString());
        Assert.Equal(90, _player.transform.rotation.eulerAngles.y, 2);
        _player.Teleport(new Vector3(1, 2, 3), Quaternion.identity);
        Assert.Equal("(1.00, 2.00, 3.00)", _player.transform.position.ToString());
        Frames(1, KeyCode.R);
        Assert.Equal("(0.00, 0.00, 0.00)", _player.transform.position.ToString());
        Frames(1, KeyCode.Escape);
        Assert.True(Application.hasQuit);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
    }
}
