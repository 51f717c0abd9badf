// Stand-in for the Unity engine, not Unity itself: input, speakers, camera, lights, textures,
// gizmos and the application. What would be heard or drawn is printed instead.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum KeyCode { None, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, A, D, R, S, W, LeftShift, RightShift, Mouse0 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public TouchPhase phase;
    }

    public static class Input {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>(), heldNext = new HashSet<KeyCode>();
        static float mouseX, mouseY, mouseXNext, mouseYNext;

        /// <summary>Stand-in call: the keys held and the mouse deltas from the next frame on, until the
        /// next call.</summary>
        public static void Set(IEnumerable<KeyCode> keys, float mouseX = 0, float mouseY = 0) {
            heldNext = new HashSet<KeyCode>(keys);
            mouseXNext = mouseX;
            mouseYNext = mouseY;
        }

        internal static void NextFrame() {
            heldBefore = held;
            held = new HashSet<KeyCode>(heldNext);
            mouseX = mouseXNext;
            mouseY = mouseYNext;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && GetKeyDown(KeyCode.Mouse0);
        static float Axis(KeyCode negative, KeyCode positive) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);

        /// <summary>
        /// Horizontal and Vertical come straight from the keys as -1, 0 or 1 from the first held
        /// frame on, unlike Unity's default axes, which ease toward the target. An axis name not
        /// listed here gives 0, whereas Unity throws an ArgumentException.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? Axis(KeyCode.A, KeyCode.D)
            : axisName == "Vertical" ? Axis(KeyCode.S, KeyCode.W)
            : axisName == "Mouse X" ? mouseX
            : axisName == "Mouse Y" ? mouseY : 0;

        /// <summary>The cursor stays locked at the centre.</summary>
        public static Vector3 mousePosition => Vector3.zero;
        /// <summary>
        /// The touch count is fixed at 0 here, unlike Unity on a touch device, and GetTouch ignores
        /// its index and returns a default Touch.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => new Touch();
    }

    public class AudioClip : Object { }

    /// <summary>A speaker that prints what it plays.</summary>
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
            Debug.Log("[speaker] " + name + " plays " + (clip ? clip.name : "no clip"));
        }

        public void PlayOneShot(AudioClip clip) => Debug.Log("[speaker] " + name + " plays " + clip.name + " once");

        public void Stop() {
            isPlaying = false;
            Debug.Log("[speaker] " + name + " stops");
        }

        public void Pause() {
            isPlaying = false;
            Debug.Log("[speaker] " + name + " pauses");
        }
    }

    public class Camera : Behaviour {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
        /// <summary>The cursor is locked at the centre, so the ray runs along the camera's forward.</summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
    }

    public class Light : Behaviour {
        public Color color = Color.white;
    }

    public class Material : Object {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component {
        public Material material;
    }

    public class Texture2D : Object {
        public int width { get; }
        public int height { get; }
        readonly Color[] pixels;

        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        int Index(int x, int y) => Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1);
        public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;
        public Color GetPixel(int x, int y) => pixels[Index(x, y)];
    }

    /// <summary>Prints what the scene view would draw.</summary>
    public static class Gizmos {
        public static Color color = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) => Debug.Log("[gizmo] " + color + " cube at " + center + " size " + size);
        public static void DrawSphere(Vector3 center, float radius) => Debug.Log("[gizmo] " + color + " sphere at " + center + " radius " + radius);
        public static void DrawLine(Vector3 from, Vector3 to) => Debug.Log("[gizmo] " + color + " line from " + from + " to " + to);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application {
        public static bool isMobilePlatform;
        public static int targetFrameRate = -1;
        /// <summary>Stand-in: set once Quit is called, so the start stops.</summary>
        public static bool hasQuit;

        public static void Quit() {
            Debug.Log("[application] quit");
            hasQuit = true;
        }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
