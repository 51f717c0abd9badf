// Stand-in for the Unity engine, not Unity itself: objects, components, the frame loop and the
// build's scenes, just enough for the scripts in src/ to run. Engine is the stand-in's own driving API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }
        internal bool destroyed;

        /// <summary>False when null or destroyed.</summary>
        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>Clones the object with its components and children; references among them point
        /// at the clone's own parts.</summary>
        public static GameObject Instantiate(GameObject original) {
            var _map = new Dictionary<Object, Object>();
            void Collect(Transform t) {
                _map[t.gameObject] = t.gameObject.Copy();
                foreach (Component _c in t.gameObject.components) _map[_c] = _c.Copy();
                foreach (Transform _child in t.children) Collect(_child);
            }
            Collect(original.transform);
            foreach (Object _clone in _map.Values) {
                for (Type _t = _clone.GetType(); _t != typeof(object); _t = _t.BaseType) {
                    foreach (FieldInfo _f in _t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (_f.GetValue(_clone) is Object _v && _map.TryGetValue(_v, out Object _mapped)) _f.SetValue(_clone, _mapped);
                    }
                }
                if (_clone is GameObject _g) {
                    _g.components = _g.components.Select(c => (Component)_map[c]).ToList();
                    Engine.objects.Add(_g);
                }
                if (_clone is Transform _tr) _tr.children = _tr.children.Select(c => (Transform)_map[c]).ToList();
                if (_clone is MonoBehaviour _b) _b.awake = _b.started = false;
            }
            GameObject _root = (GameObject)_map[original];
            _root.name += "(Clone)";
            return _root;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            GameObject _clone = Instantiate(original);
            _clone.transform.position = position;
            _clone.transform.rotation = rotation;
            return _clone;
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();

        public static void Destroy(Object obj, float t = 0) => Engine.destroyQueue.Add((obj, Engine.now + t));
    }

    public enum PrimitiveType { Sphere }

    public sealed class GameObject : Object {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject") {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is called here, and no Awake on first
        /// activation, unlike Unity, which sends these messages when an object is activated or
        /// deactivated.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject CreatePrimitive(PrimitiveType type) {
            GameObject _g = new GameObject(type.ToString());
            _g.AddComponent<MeshRenderer>();
            _g.AddComponent<SphereCollider>();
            return _g;
        }

        /// <summary>Adds the [RequireComponent] types first; null arrays and [Serializable] class fields
        /// get Unity's serialized defaults.</summary>
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type) {
            foreach (RequireComponent _r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(_r.type) == null) AddComponent(_r.type);
            }
            Component _c = (Component)Activator.CreateInstance(type);
            _c.gameObject = this;
            Serialize(_c);
            components.Add(_c);
            return _c;
        }

        static void Serialize(object target) {
            foreach (FieldInfo _f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                Type _t = _f.FieldType;
                if (_f.GetValue(target) != null || !(_f.IsPublic || _f.IsDefined(typeof(SerializeField)))) continue;
                if (_t.IsArray) {
                    _f.SetValue(target, Array.CreateInstance(_t.GetElementType(), 0));
                } else if (_t.IsDefined(typeof(SerializableAttribute), false) && !_t.IsGenericType && _t != typeof(string) && !typeof(Object).IsAssignableFrom(_t)) {
                    object _value = Activator.CreateInstance(_t);
                    Serialize(_value);
                    _f.SetValue(target, _value);
                }
            }
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// Inactive children are searched as well, unlike Unity's default overload, which skips
        /// inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() {
            Component _c = GetComponent(typeof(T));
            foreach (Transform _child in transform.children) {
                if (_c == null) _c = (Component)(object)_child.gameObject.GetComponentInChildren<T>();
            }
            return (T)(object)_c;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component {
        /// <summary>
        /// This is a plain field, so setting it calls neither OnEnable nor OnDisable, unlike
        /// Unity's enabled property, which does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awake, started;
        /// <summary>Runs the routine up to its first yield now, then on from the frame loop.</summary>
        public void StartCoroutine(IEnumerator routine) {
            Engine.Resume(routine, this);
        }
    }

    public class ScriptableObject : Object { }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>World pose follows the parent's position and rotation; scale stays local.</summary>
    public class Transform : Component {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting it keeps the world pose.</summary>
        public Transform parent {
            get => parentTransform;
            set {
                Vector3 _p = position;
                Quaternion _r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = _p;
                rotation = _r;
            }
        }

        public Vector3 position {
            get => parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition;
            set => localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value;
        }

        public Quaternion rotation {
            get => parentTransform ? parentTransform.rotation * localRotation : localRotation;
            set => localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value;
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;
    }

    public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class SerializeField : Attribute { }

    public class RequireComponent : Attribute {
        public Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    /// <summary>
    /// The stand-in's frame loop and build settings, doing what the Unity player does: a start
    /// registers the build's scenes, then advances frames with Step.
    /// </summary>
    public static class Engine {
        /// <summary>The build's scenes: each action builds one, by build index.</summary>
        public static List<Action> scenes = new List<Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        static Dictionary<IEnumerator, (MonoBehaviour owner, double wake)> routines = new Dictionary<IEnumerator, (MonoBehaviour, double)>();
        internal static List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        internal static double now;
        internal static int activeScene = -1;
        internal static int pendingScene = -1;
        internal static LoadSceneMode pendingMode;

        /// <summary>An empty scene, an empty build and the engine's settings as at start-up.</summary>
        public static void Reset() {
            objects.Clear();
            routines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            Physics.touching.Clear();
            now = 0;
            activeScene = pendingScene = -1;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Input.Set(new KeyCode[0]);
            Input.NextFrame();
            Application.hasQuit = Application.isMobilePlatform = false;
            Application.targetFrameRate = -1;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Random.InitState(0);
        }

        /// <summary>Takes an object and its children out of the scene, to serve as a prefab.</summary>
        public static GameObject Prefab(GameObject g) {
            objects.Remove(g);
            foreach (Transform _child in g.transform.children) Prefab(_child.gameObject);
            return g;
        }

        internal static List<T> Live<T>() => objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>One frame: Awake and OnEnable, Start, Update, coroutines, LateUpdate, physics, due
        /// Destroy calls, then a pending scene load.</summary>
        public static void Step(float deltaTime) {
            now += deltaTime;
            Time.deltaTime = deltaTime;
            Input.NextFrame();
            // Awake runs at the next Step rather than when the object is created, added or
            // instantiated, as it does in Unity. So code that reads a freshly cloned object in the
            // same frame sees it before its Awake.
            foreach (MonoBehaviour _b in Behaviours().Where(b => !b.awake)) {
                _b.awake = true;
                Call(_b, "Awake");
                Call(_b, "OnEnable");
            }
            foreach (MonoBehaviour _b in Behaviours().Where(b => !b.started)) {
                _b.started = true;
                Call(_b, "Start");
            }
            foreach (MonoBehaviour _b in Behaviours().Where(b => b.started)) Call(_b, "Update");
            foreach (var _r in routines.Where(r => r.Value.wake <= now).ToList()) Resume(_r.Key, _r.Value.owner);
            foreach (MonoBehaviour _b in Behaviours().Where(b => b.started)) Call(_b, "LateUpdate");
            // Physics runs once per frame after LateUpdate, with the frame's own delta, and no
            // FixedUpdate is called. Unity instead steps physics on a fixed interval before
            // Update.
            Physics.Simulate(deltaTime);
            foreach (var _d in destroyQueue.Where(d => d.at <= now).ToList()) {
                destroyQueue.Remove(_d);
                Kill(_d.obj);
            }
            if (pendingScene >= 0) {
                if (pendingMode == LoadSceneMode.Single) {
                    objects.ToList().ForEach(Kill);
                    activeScene = pendingScene;
                }
                int _index = pendingScene;
                pendingScene = -1;
                // The new scene's objects are built at the end of this frame, but their Awake and
                // Start wait for the next Step.
                scenes[_index]();
            }
        }

        /// <summary>What the editor's scene view does: OnDrawGizmos on every behaviour.</summary>
        public static void DrawGizmos() {
            foreach (MonoBehaviour _b in Behaviours()) Call(_b, "OnDrawGizmos");
        }

        static List<MonoBehaviour> Behaviours() => Live<MonoBehaviour>().Where(b => b.enabled).ToList();

        /// <summary>Calls a message on the behaviours of the component's object.</summary>
        internal static void Send(Component target, string message, object argument) {
            foreach (MonoBehaviour _b in target.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) Call(_b, message, argument);
        }

        /// <summary>What the call throws is logged, as the engine does.</summary>
        static void Call(MonoBehaviour behaviour, string message, object argument = null) {
            MethodInfo _m = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                _m?.Invoke(behaviour, _m.GetParameters().Length == 0 ? null : new[] { argument });
            } catch (TargetInvocationException e) {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        internal static void Resume(IEnumerator routine, MonoBehaviour owner) {
            if (!owner || !owner.gameObject.activeInHierarchy || !routine.MoveNext()) {
                routines.Remove(routine);
                return;
            }
            routines[routine] = (owner, routine.Current is WaitForSeconds _w ? now + _w.seconds : now);
        }

        static void Kill(Object obj) {
            obj.destroyed = true;
            if (obj is GameObject _g) {
                objects.Remove(_g);
                _g.components.ForEach(c => c.destroyed = true);
                _g.transform.children.ForEach(c => Kill(c.gameObject));
            } else if (obj is Component _c) {
                _c.gameObject.components.Remove(_c);
            }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }

    public struct Scene {
        public int buildIndex;
    }

    public static class SceneManager {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count) {
                Debug.LogError("No scene at build index " + sceneBuildIndex + " in the build");
                return;
            }
            Engine.pendingScene = sceneBuildIndex;
            Engine.pendingMode = mode;
        }
    }
}
