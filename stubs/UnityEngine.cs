// Stands in for the Unity engine (UnityEngine): the objects, components, maths and input that src/
// calls, as plain C#. Host.cs runs them frame by frame; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object => (T)Host.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)Host.Clone(original, parent, position, rotation);
        public static void Destroy(Object obj) => Host.pending.Add(obj);
        public static T FindObjectOfType<T>() where T : Object => Host.Live().OfType<T>().FirstOrDefault();

        public static void DontDestroyOnLoad(Object target)
        {
            // Unlike Unity, which keeps only root objects and warns for a child, this walks up to
            // the root and keeps the whole hierarchy of any object passed.
            Transform t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.parent) t = t.parent;
            t.gameObject.kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the listed types only RectTransform is looked at, to pick the transform; unlike
            // Unity's constructor, the other types are never added.
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Calls the method so named, public or not, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToList()) Host.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoke, started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name => go.name;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Host.Start(this, routine);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Call(this, methodName));
        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Host.Call(this, methodName);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// A parent offsets position only; rotation and scale stay local.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;

        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 eulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
        public Vector3 forward => localRotation.Apply(new Vector3(0, 0, 1));
        public Vector3 right => localRotation.Apply(new Vector3(1, 0, 0));
        public Vector3 up => localRotation.Apply(Vector3.up);

        public void Rotate(Vector3 eulers) => eulerAngles += eulers;

        /// <summary>
        /// The local position is kept, so the world position shifts with the new parent; Unity's
        /// SetParent(parent) keeps the world position instead.
        /// </summary>
        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Just the local x and y here, with no anchors or pivot; Unity measures it from the anchor
        /// reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => default;
        public float sqrMagnitude => x * x + y * y;
        public float magnitude => MathF.Sqrt(sqrMagnitude);

        public void Normalize() => this = magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##})");
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => default;
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);

        public void Normalize() => this = magnitude > 1e-5f ? this * (1 / magnitude) : zero;
        public static Vector3 ClampMagnitude(Vector3 vector, float maxLength) => vector.magnitude > maxLength ? vector * (maxLength / vector.magnitude) : vector;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    /// <summary>
    /// Held as Euler angles in 0..360, applied in Unity's order: Z, then X, then Y.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => default;

        public static Quaternion Euler(float x, float y, float z)
        {
            static float Wrap(float a) => (a % 360 + 360) % 360;
            return new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        }

        internal Vector3 Apply(Vector3 v)
        {
            const float rad = MathF.PI / 180;
            float z = eulerAngles.z * rad, x = eulerAngles.x * rad, y = eulerAngles.y * rad;
            v = new Vector3(v.x * MathF.Cos(z) - v.y * MathF.Sin(z), v.x * MathF.Sin(z) + v.y * MathF.Cos(z), v.z);
            v = new Vector3(v.x, v.y * MathF.Cos(x) - v.z * MathF.Sin(x), v.y * MathF.Sin(x) + v.z * MathF.Cos(x));
            return new Vector3(v.x * MathF.Cos(y) + v.z * MathF.Sin(y), v.y, v.z * MathF.Cos(y) - v.x * MathF.Sin(y));
        }

        public override string ToString() => eulerAngles.ToString();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})");
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI;

        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
        public static int Min(int a, int b) => Math.Min(a, b);

        /// <summary>
        /// A critically damped spring toward the nearest turn of target, over Time.deltaTime.
        /// </summary>
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
        {
            // Unlike Unity's SmoothDampAngle, there is no maximum speed, no guard against
            // overshooting the target, and the decay uses the exact exponential.
            target = current + ((target - current) % 360 + 540) % 360 - 180;
            float omega = 2 / MathF.Max(0.0001f, smoothTime), decay = MathF.Exp(-omega * Time.deltaTime);
            float offset = current - target, drift = (currentVelocity + omega * offset) * Time.deltaTime;
            currentVelocity = (currentVelocity - omega * drift) * decay;
            return target + (offset + drift) * decay;
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static float value => (float)rng.NextDouble();

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2 * MathF.PI, radius = MathF.Sqrt(value);
                return new Vector2(radius * MathF.Cos(angle), radius * MathF.Sin(angle));
            }
        }

        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => rng.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Plane
    {
        Vector3 normal, point;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal;
            point = inPoint;
        }

        public bool Raycast(Ray ray, out float enter)
        {
            static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
            float along = Dot(ray.direction, normal);
            enter = along == 0 ? 0 : Dot(point - ray.origin, normal) / along;
            return enter > 0;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { R, F, Escape, Mouse0 }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// An axis never set reads 0 here; Unity throws for an axis not set up in the Input
        /// Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static void SetKeyDown(KeyCode key) => pressed.Add(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void Clear(bool keysOnly)
        {
            pressed.Clear();
            if (keysOnly) return;
            axes.Clear();
            mousePosition = new Vector3(Camera.screenWidth / 2, Camera.screenHeight / 2);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Camera : Component
    {
        internal const float screenWidth = 1920, screenHeight = 1080;
        public float orthographicSize = 5;

        public static Camera main => Host.Live().OfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        /// <summary>
        /// Orthographic: the ray leaves the pixel's point on the camera's plane along its forward.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = orthographicSize * 2 / screenHeight;
            Vector3 across = transform.right * ((pos.x - screenWidth / 2) * unit) + transform.up * ((pos.y - screenHeight / 2) * unit);
            return new Ray(transform.position + across, transform.forward);
        }
    }

    public class Texture2D : Object { }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static Texture2D current { get; internal set; }

        /// <summary>
        /// Hotspot and mode are ignored; only the texture is recorded.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
    }

    public static class Application
    {
        public static bool hasQuit { get; internal set; }

        /// <summary>
        /// Only sets the flag; Unity shuts the player down.
        /// </summary>
        public static void Quit() => hasQuit = true;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public enum AudioDataLoadState { Loading, Loaded }

    public class AudioClip : Object
    {
        public AudioDataLoadState loadState = AudioDataLoadState.Loaded;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        public List<AudioClip> played = new List<AudioClip>();

        /// <summary>
        /// Nothing is heard: the clip is logged and isPlaying stays true until Stop, whereas in
        /// Unity it turns false when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Animator : Component
    {
        /// <summary>
        /// The bool parameters now true.
        /// </summary>
        public List<string> on = new List<string>();

        public void SetBool(string name, bool value)
        {
            on.Remove(name);
            if (value) on.Add(name);
        }

        public bool GetBool(string name) => on.Contains(name);
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// A box of size around its transform's position.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Component { }

    public static class Physics2D
    {
        /// <summary>
        /// Only each collider's position is tested against the circle; Unity overlaps the
        /// collider's shape, so a big box centred outside the radius counts there but not here.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Host.Live().OfType<Collider2D>().Where(c => ((Vector2)c.transform.position - point).magnitude <= radius).ToArray();
    }

    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force * (1 / mass);

        /// <summary>
        /// Velocity only, with no gravity, drag or collisions; a Unity Rigidbody2D applies gravity
        /// by default.
        /// </summary>
        void Update() => transform.position += (Vector3)(velocity * Time.deltaTime);
    }

    /// <summary>
    /// Moves its transform; the ground is the plane y = 0.
    /// </summary>
    public class CharacterController : Component
    {
        public bool isGrounded;

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
        }
    }
}
