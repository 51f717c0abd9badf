/*
 * Tests for the credits scene's bouncing balls and clouds, and for a few small scripts, all on
 * SceneTest: they load scene 2 or build objects by hand, step 0.02 s frames and check object state
 * and printed lines. Private fields such as the balls array and the footstep item list are reached
 * by name through reflection, so renaming them breaks these tests only at run time.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CreditsTests : SceneTest
{
    [Fact]
    public void BallsDropAfterTheDelayInsideTheVolumeFromTheArraysAndSpacePushesThem() {
        SceneManager.LoadScene(2);
        Frames(1);
        BouncingBalls _credits = UnityEngine.Object.FindObjectOfType<BouncingBalls>();
        FieldInfo _field = typeof(BouncingBalls).GetField("balls", BindingFlags.NonPublic | BindingFlags.Instance);
        int _frames = 0;
        // _frames counts the frames stepped after the first one until the private balls array is
        // assigned.
        for (; _field.GetValue(_credits) == null; _frames++) {
            Frames(1);
        }
        // This allows 0.03 s of slack above delayTime: with delayTime 1, _frames of 51 gives 50 ×
        // 0.02 = 1.0 and passes, while 53 gives 1.04 and fails.
        Assert.InRange((_frames - 1) * 0.02f, _credits.delayTime, _credits.delayTime + 0.03f);
        GameObject[] _balls = (GameObject[])_field.GetValue(_credits);
        Assert.Equal(_credits.howManyBalls, _balls.Length);
        foreach (GameObject _ball in _balls) {
            // Each ball must start inside a box of size volume centred on center, so every axis
            // offset is at most half of volume on that axis.
            Vector3 _offset = _ball.transform.position - _credits.center;
            for (int i = 0; i < 3; i++) {
                Assert.InRange(Math.Abs(_offset[i]), 0, _credits.volume[i] / 2);
            }
            Assert.InRange(_ball.transform.localScale.x, _credits.ballScaleMin, _credits.ballScaleMax);
            Material _material = _ball.GetComponent<MeshRenderer>().material;
            Assert.Contains(_material, _credits.materials);
            Assert.Equal(_material.color, _ball.GetComponent<Light>().color);
            Assert.Contains(_ball.GetComponent<AudioSource>().clip, _credits.audioClips);
        }
        // This waits one frame beyond dropDuration, after which every ball must be active.
        Frames((int)(_credits.dropDuration / 0.02f) + 1);
        Assert.All(_balls, b => Assert.True(b.activeSelf));
        Vector3[] _before = _balls.Select(b => b.GetComponent<Rigidbody>().velocity).ToArray();
        // Holding Space for one frame must change at least one ball's x velocity, compared by
        // index with the velocities saved before.
        Frames(1, KeyCode.Space);
        Assert.Contains(_balls, b => b.GetComponent<Rigidbody>().velocity.x != _before[Array.IndexOf(_balls, b)].x);
        _credits.SetGravity();
        Assert.Equal(-20, Physics.gravity.y);
        Frames(1, KeyCode.Escape);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void ABallHittingTheFloorPlaysItsOwnSpeaker() {
        SceneManager.LoadScene(2);
        // After 50 frames, or 1 s, no ball has landed. The next 200 frames let the balls reach the
        // floor, and only objects named Ball(Clone) may play the bounce, never one named Ball.
        Frames(50);
        Assert.DoesNotContain("[speaker] Ball", Printed);
        Frames(200);
        Assert.Contains("[speaker] Ball(Clone) plays bounce", Printed);
        Assert.DoesNotContain("[speaker] Ball plays", Printed);
    }

    [Fact]
    public void CloudsGrowOnGreenPixelsOfTheirPartOfTheMapWithWidthFromBlueAndDriftBack() {
        Texture2D _map = new Texture2D(2, 2);
        _map.SetPixel(1, 1, new Color(0, 0.75f, 0.1f));
        _map.SetPixel(0, 1, new Color(0, 0.7f, 0.1f));
        CloudsGenerator _generator = new GameObject("Clouds").AddComponent<CloudsGenerator>();
        _generator.HeightMap = _map;
        _generator.StartPos = new Vector3(100, 0, 100);
        _generator.EndPos = new Vector3(200, 0, 200);
        _generator.Prefabs = new[] { Engine.Prefab(new GameObject("Cloud")) };
        Frames(1);
        Transform[] _clouds = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == _generator.transform).ToArray();
        Assert.NotEmpty(_clouds);
        Assert.EndsWith(_clouds.Length.ToString(), Printed.Trim());
        foreach (Transform _cloud in _clouds) {
            // With StartPos and EndPos at 100 and 200 on x and z, every cloud must lie at 150 or
            // more on both axes, the upper half of that span.
            Assert.True(_cloud.localPosition.x >= 150 && _cloud.localPosition.z >= 150, _cloud.localPosition.ToString());
            Assert.Equal(150, _cloud.localPosition.y);
            Assert.Equal("(20.00, 10.00, 20.00)", _cloud.localScale.ToString());
        }
        float _z = _clouds[0].position.z;
        Frames(50);
        // After 50 frames (1 s), the first cloud's world z must have dropped by 100, checked to
        // two decimals.
        Assert.Equal(_z - 100, _clouds[0].position.z, 2);
    }

}

public class SmallScriptTests : SceneTest
{
    [Fact]
    public void Fps60RaisesTheFrameRateOnMobileOnly() {
        new GameObject("Desktop").AddComponent<FPS60>();
        Frames(1);
        // On desktop the rate stays at -1. The second object starts after isMobilePlatform is set
        // and must raise the rate to 300.
        Assert.Equal(-1, Application.targetFrameRate);
        Application.isMobilePlatform = true;
        new GameObject("Mobile").AddComponent<FPS60>();
        Frames(1);
        Assert.Equal(300, Application.targetFrameRate);
    }

    [Fact]
    public void UtilBuildsTheClipLookupAndRejectsARepeatedMaterial() {
        AudioClip _mud = Scenes.Clip("mud");
        Util _util = Utility(new FootstepSoundDictItem { groundMat = GroundMaterial.Mud, soundClip = _mud },
            new FootstepSoundDictItem { groundMat = GroundMaterial.Wood });
        // The items are set through reflection before this frame, so the lookup is built from
        // them. The Wood item, which has no clip, still counts as an entry.
        Frames(1);
        Assert.Same(_mud, _util.footstepSounds[GroundMaterial.Mud]);
        Assert.Equal(2, _util.footstepSounds.Count);
        // Two items with the same material make the lookup throw ArgumentException, and the error
        // shows up in the printed output.
        Utility(new FootstepSoundDictItem { groundMat = GroundMaterial.Mud }, new FootstepSoundDictItem { groundMat = GroundMaterial.Mud });
        Frames(1);
        Assert.Contains("Error: ArgumentException", Printed);
    }

    /// <summary>
    /// This adds a Util component and replaces the item array inside its private footstepSoundsObj.
    /// Callers step a frame afterwards before reading the lookup.
    /// </summary>
    static Util Utility(params FootstepSoundDictItem[] items) {
        Util _util = new GameObject("Util").AddComponent<Util>();
        object _list = typeof(Util).GetField("footstepSoundsObj", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_util);
        typeof(FootstepSounDict).GetField("dictionaryItems", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_list, items);
        return _util;
    }

    [Fact]
    public void GizmosDrawZonesAndTeleportersOnlyWhenAsked() {
        GenericTrigger _zone = Scenes.Box("Zone", new Vector3(1, 2, 3), new Vector3(4, 5, 6), true).AddComponent<GenericTrigger>();
        GameObject _entry = new GameObject("Teleporter");
        _entry.AddComponent<SphereCollider>().radius = 2;
        Teleporter _teleporter = _entry.AddComponent<Teleporter>();
        _teleporter.teleportTarget = new GameObject("Exit").transform;
        // Each gizmo prints one line. The radius-2 sphere at the origin must appear exactly twice,
        // and a black line must be drawn toward the exit.
        Engine.DrawGizmos();
        Assert.Contains("[gizmo] RGBA(1.000, 0.000, 0.000, 1.000) cube at (1.00, 2.00, 3.00) size (4.00, 5.00, 6.00)", Printed);
        Assert.Equal(2, Count("sphere at (0.00, 0.00, 0.00) radius 2"));
        Assert.Contains("[gizmo] RGBA(0.000, 0.000, 0.000, 1.000) line from", Printed);
        // With drawGizmos off on both objects, a second DrawGizmos call must print nothing.
        _zone.drawGizmos = _teleporter.drawGizmos = false;
        int _length = Printed.Length;
        Engine.DrawGizmos();
        Assert.Equal(_length, Printed.Length);
    }
}
