// Stands in for the Unity engine's player loop: the host runs one frame a call (Awake, Start,
// Update, Invokes and coroutines, LateUpdate, triggers, then destruction and scene loads), and
// Instantiate's copying of object trees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// The live objects, in the order they were made.
        /// </summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pending = new List<Object>();
        internal static int? sceneToLoad;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static float time;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float resumeAt;
            public int frame;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frame++;
            List<Component> live = Live().ToList();
            // Awake runs here for objects a scene build made or that were activated since the last
            // frame. Unity calls Awake while the object is loaded or activated.
            foreach (Component c in live) Awake(c);
            foreach (Component c in live)
            {
                if (c.awoke && !c.started && Active(c))
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            Each(live, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (r.frame < frame && time >= r.resumeAt - 0.0001f) Advance(r);
            }
            Each(live, "LateUpdate");
            // Triggers run after LateUpdate here, from unrotated boxes of each Collider's size,
            // with no Rigidbody needed, and only the trigger's object is told. Unity checks them
            // in the physics step before Update, from the real shapes, and tells both objects.
            Triggers();
            foreach (Object o in pending.ToList()) Kill(o);
            pending.Clear();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                foreach (GameObject g in objects.Where(g => !g.kept && !g.transform.parent).ToList()) Kill(g);
                SceneManager.scenes[index]();
            }
            Input.Clear(true);
        }

        /// <summary>
        /// Destroys every object, kept ones too, and resets input, for a fresh start.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject g in objects.ToList()) Kill(g);
            pending.Clear();
            routines.Clear();
            touching.Clear();
            sceneToLoad = null;
            Input.Clear(false);
            Gamepad.all.Clear();
            Cursor.current = null;
            Application.hasQuit = false;
            EventSystem.current = new EventSystem();
        }

        internal static IEnumerable<Component> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components);

        static bool Active(Component c) => c && c.gameObject.activeInHierarchy;

        static void Awake(Component c)
        {
            if (c.awoke || !Active(c)) return;
            c.awoke = true;
            Call(c, "Awake");
        }

        static void Each(List<Component> live, string method)
        {
            foreach (Component c in live)
            {
                if (c.started && Active(c)) Call(c, method);
            }
        }

        /// <summary>
        /// Calls a method by name, as Unity finds its messages; an exception is printed and the
        /// frame goes on.
        /// </summary>
        internal static object Call(Component c, string method, object value = null)
        {
            if (!methods.TryGetValue((c.GetType(), method), out MethodInfo m))
            {
                m = methods[(c.GetType(), method)] = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                return m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (Exception e)
            {
                Log(e);
                return null;
            }
        }

        static void Log(Exception e) => Console.WriteLine("Exception: " + e.GetBaseException().Message);

        internal static void Start(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            bool more = false;
            try
            {
                more = r.owner && r.steps.MoveNext();
            }
            catch (Exception e)
            {
                Log(e);
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.resumeAt = time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
        }

        /// <summary>
        /// OnTriggerEnter goes to a trigger's scripts once, when an enabled collider's box comes to
        /// overlap the trigger's box.
        /// </summary>
        static void Triggers()
        {
            List<Collider> colliders = Live().OfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider c in colliders)
                {
                    Vector3 d = t.transform.position - c.transform.position, reach = (t.size + c.size) * 0.5f;
                    bool overlap = Math.Abs(d.x) <= reach.x && Math.Abs(d.y) <= reach.y && Math.Abs(d.z) <= reach.z;
                    if (c.gameObject != t.gameObject && overlap && now.Add((t, c)) && !touching.Contains((t, c)))
                    {
                        t.gameObject.SendMessage("OnTriggerEnter", c);
                    }
                }
            }
            touching = now;
        }

        static void Kill(Object o)
        {
            if (o is GameObject g && !g.destroyed)
            {
                foreach (Transform child in g.transform) Kill(child.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                g.transform.SetParent(null);
                objects.Remove(g);
            }
            o.destroyed = true;
        }

        /// <summary>
        /// Copies the whole tree: public fields are copied, references into the tree point at the
        /// copies, and lists are copied rather than shared.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(original as GameObject ?? ((Component)original).gameObject, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is not Component from) continue;
                foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Only public fields are copied, and class values that are not lists are
                    // shared with the original. Unity's Instantiate also copies private serialized
                    // fields and gives serializable class values their own copies.
                    f.SetValue(pair.Value, Map(f.GetValue(from), map));
                }
            }
            root.name += "(Clone)";
            // The copy is always made active here. Unity's Instantiate keeps the original's active
            // state, so an inactive prefab gives an inactive copy.
            root.SetActive(true);
            root.transform.SetParent(parent);
            if (position is Vector3 p) root.transform.position = p;
            if (rotation is Quaternion q) root.transform.rotation = q;
            foreach (Component c in map.Values.OfType<Component>().ToList()) Awake(c);
            return map[original];
        }

        static GameObject Copy(GameObject from, Dictionary<Object, Object> map)
        {
            var to = new GameObject(from.name, from.transform.GetType()) { tag = from.tag };
            to.SetActive(from.activeSelf);
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (Component c in from.components.Skip(1)) map[c] = to.AddComponent(c.GetType());
            foreach (Transform child in from.transform) Copy(child.gameObject, map).transform.SetParent(to.transform);
            return to;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (value is not IList list) return value;
            var items = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list) items.Add(Map(item, map));
            return items;
        }
    }
}
