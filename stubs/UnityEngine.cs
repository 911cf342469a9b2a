// Stand-in for UnityEngine: objects, components, transforms and the small maths the scripts call.
// It keeps plain state only; it does not render, play sound or simulate physics response.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // A destroyed object equals null and is false, as in Unity.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(GameObject obj, float t = 0f) => Host.Destroy(obj, t);

        public static T FindFirstObjectByType<T>() where T : Component =>
            Host.Active<T>().FirstOrDefault();

        /// <summary>
        /// The clone copies the original's components with their fields, enters the scene active and
        /// has run Awake and OnEnable on return.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.SetActive(false);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = original.transform.localScale;
            // Only the original's own components are copied, while Unity's Instantiate also clones
            // the original's children.
            foreach (Component c in original.components)
            {
                clone.components.Add(c.CopyTo(clone));
            }
            // The clone is always activated, while Unity's clone keeps the original's active
            // state, so an inactive original would give an inactive clone.
            clone.SetActive(true);
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag is not defined in
        /// the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            (component as Behaviour)?.Sync();
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Sync();
        }

        // Runs Awake, OnEnable or OnDisable wherever the object's or its children's state changed.
        internal void Sync()
        {
            foreach (Behaviour b in components.OfType<Behaviour>().ToArray())
            {
                b.Sync();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Sync();
            }
        }

        internal void Kill()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Kill();
            }
            destroyed = true;
            Sync();
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => b.awake).ToArray())
            {
                Host.Call(b, "OnDestroy");
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            transform.destroyed = true;
            transform.parent = null;
            Host.objects.Remove(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Inactive children are searched too, while Unity's GetComponentInChildren by default
        /// returns a component only from an active GameObject.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is Behaviour b)
            {
                b.awake = b.on = b.started = false;
            }
            return copy;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awake, on, started;

        public bool enabled
        {
            get => isEnabled;
            set { isEnabled = value; Sync(); }
        }

        internal void Sync()
        {
            bool active = gameObject.activeInHierarchy;
            if (active && !awake)
            {
                awake = true;
                Host.Call(this, "Awake");
            }
            bool want = active && isEnabled && !destroyed;
            if (want != on)
            {
                on = want;
                Host.Call(this, want ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class StateMachineBehaviour : Object
    {
    }

    public sealed class Transform : Component
    {
        private Transform parentTransform;
        private Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();

        // Plain hierarchy: a child keeps its offset from the parent's position; rotation and scale
        // are not passed down.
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
                Vector3 p = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
            }
        }

        public Quaternion rotation { get; set; }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform root => parentTransform == null ? this : parentTransform.root;

        public Vector3 right
        {
            get
            {
                // Only the z angle counts here, while Unity's right also turns with rotation about
                // x and y.
                float a = rotation.eulerAngles.z * Mathf.Deg2Rad;
                return new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0);
            }
        }

        /// <summary>
        /// Only a direct child's name is matched, while Unity's Find also takes a path such as
        /// "a/b" through the hierarchy.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
        public void Translate(Vector3 translation, Space relativeTo) => position += translation;
    }

    public enum Space
    {
        World
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector3> vectors = new Dictionary<string, Vector3>();

        public void SetVector(string name, Vector3 value) => vectors[name] = value;
        public Vector3 GetVector(string name) => vectors.GetValueOrDefault(name);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        /// <summary>
        /// The trigger is stored as a bool that stays set, while Unity clears a trigger once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored, so AddComponent adds no dependency, while Unity adds the
        /// required component along with the script.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
        // A fixed step inside FixedUpdate; in Update, the fixed steps that fell due in this frame.
        public static float deltaTime { get; internal set; } = fixedDeltaTime;
        public static float time => (float)(Host.frame * (double)fixedDeltaTime);
    }

    public static class Application
    {
        public static void Quit() => Host.QuitAsked = true;
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);

        /// <summary>
        /// Nothing is drawn here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;

        public static float Abs(float f) => Math.Abs(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static int RoundToInt(float f) => (int)MathF.Round(f);

        public static float MoveTowards(float current, float target, float maxDelta) =>
            Abs(target - current) <= maxDelta ? target : current + MathF.Sign(target - current) * maxDelta;

        public static float PingPong(float t, float length) => length - Abs(Repeat(t, length * 2) - length);

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360);
            if (delta > 180)
            {
                delta -= 360;
            }
            return a + delta * Clamp(t, 0, 1);
        }

        private static float Repeat(float t, float length) => Clamp(t - MathF.Floor(t / length) * length, 0, length);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 right => new Vector2(1, 0);
        public float sqrMagnitude => x * x + y * y;

        public void Normalize()
        {
            float m = MathF.Sqrt(sqrMagnitude);
            this = m > 1e-5f ? this * (1 / m) : zero;
        }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 d = target - current;
            float m = MathF.Sqrt(d.sqrMagnitude);
            return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);
        public float sqrMagnitude => x * x + y * y + z * z;

        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a - b).sqrMagnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles { get; private set; }

        /// <summary>
        /// Angles are kept as given, so Euler(0, 0, -90).eulerAngles.z stays -90, where Unity would
        /// give 270.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
    }
}
