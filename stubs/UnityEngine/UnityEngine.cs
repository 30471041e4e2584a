// A plain stand-in for the Unity engine, which cannot run here: only what the scripts call, and the
// few calls a host needs to drive them. No physics, rendering, scenes or assets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => $"({x:0.####}, {y:0.####}, {z:0.####})";
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Removes a GameObject at once and cancels its pending invokes, while other objects such
        /// as components are left as they are. Unity delays destruction until the end of the frame
        /// and also destroys components.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.objects.Remove(gameObject);
                Engine.pending.RemoveAll(p => p.script.gameObject == gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);

        /// <summary>
        /// Every listed object can match, whereas Unity's Find returns only active objects.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

        public void SendMessage(string methodName, object value)
        {
            if (Engine.objects.Contains(this))
            {
                foreach (var script in GetComponents<MonoBehaviour>())
                {
                    Engine.Call(script, methodName, value);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// The world position here adds only the parent's position; Unity also applies the parent's
        /// rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var kept = position;
                parentTransform = value;
                position = kept;
            }
        }

        public void Translate(float x, float y, float z)
        {
            position += new Vector3(x, y, z);
        }
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;

        /// <summary>
        /// The mode is ignored and the force goes straight into velocity, and nothing here moves
        /// the body by that velocity. In Unity, Impulse divides by the body's mass and the physics
        /// engine moves the body.
        /// </summary>
        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            velocity += new Vector3(x, y, z);
        }
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public bool enabled = true;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.pending.Add(new Engine.Pending { script = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.pending.RemoveAll(p => p.script == this && p.method == methodName);
        }

        public bool IsInvoking(string methodName) => Engine.pending.Any(p => p.script == this && p.method == methodName);

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        RightArrow,
        LeftArrow,
        UpArrow,
        Space,
        R
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool anyKey => held.Count > 0;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        // The host's call: these keys are held from the next frame on, and no others.
        public static void Hold(params KeyCode[] keys)
        {
            down.UnionWith(keys.Except(held));
            up.UnionWith(held.Except(keys));
            held = new HashSet<KeyCode>(keys);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>
        /// Only records the name: no scene is loaded and no object is destroyed, unlike Unity.
        /// </summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
        }
    }

    // The host's part of the engine: runs the frames and forgets everything between plays.
    public static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour script;
            public string method;
            public float due;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Pending> pending = new List<Pending>();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var scripts = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in scripts.Where(s => objects.Contains(s.gameObject)))
            {
                Call(script, "Update");
            }
            foreach (var call in pending.Where(p => p.due <= Time.time + 0.0001f).ToList())
            {
                if (pending.Contains(call))
                {
                    if (call.rate > 0)
                    {
                        call.due += call.rate;
                    }
                    else
                    {
                        pending.Remove(call);
                    }
                    Call(call.script, call.method);
                }
            }
            Input.EndFrame();
        }

        public static void Clear()
        {
            objects.Clear();
            pending.Clear();
            Input.Hold();
            Input.EndFrame();
            Time.time = 0;
            Application.loadedLevelName = null;
        }

        internal static void Call(MonoBehaviour script, string method, params object[] arguments)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, arguments);
        }
    }
}
