// Plain stand-in for the Unity engine, not Unity's code: only what this game's scripts call, written from
// those calls. Objects, components, their life cycle, coroutines and frames run for real, in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // a destroyed object compares equal to null, and an object tests as a bool, as in Unity
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        // copies the object, its children and their components; each copy keeps the field values and wakes as new
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, original.name + "(Clone)");
            copy.transform.position = position;
            foreach (GameObject g in copy.Tree().ToList())
                g.Wake();
            return copy;
        }

        static GameObject Copy(GameObject original, string name)
        {
            GameObject copy = new GameObject(name);
            copy.activeSelf = original.activeSelf;
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awake = clone.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, child.gameObject.name).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>
        /// This takes effect at once: the objects equal null immediately and no OnDisable or
        /// OnDestroy runs, unlike Unity, which calls both and destroys at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            gameObject.transform.SetParent(null);
            foreach (GameObject g in gameObject.Tree())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        /// <summary>
        /// Only the object's own activeSelf is checked, so scripts under an inactive parent are
        /// found, unlike Unity, which skips objects inactive in the hierarchy.
        /// </summary>
        public static T[] FindObjectsOfType<T>() => Engine.scene.Where(g => g && g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool prefab;

        public bool activeSelf { get; internal set; } = true;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        // a prefab is an asset: it never wakes, and only its copies join the scene
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            this.prefab = prefab;
            if (!prefab)
                Engine.scene.Add(this);
            AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeSelf && !prefab)
                behaviour.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only this object's own scripts are woken or disabled, not its children's, unlike Unity,
        /// where deactivating a parent disables its children too.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            activeSelf = value;
            if (value)
                Wake();
            else
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.awake))
                {
                    behaviour.StopAllCoroutines();
                    behaviour.Call("OnDisable");
                }
        }

        // calls methodName, private ones too, on every script of the object
        public void SendMessage(string methodName, object value = null)
        {
            // Inactive objects are reached too, and a missing method passes silently, unlike
            // Unity, which skips inactive objects and by default logs a missing receiver.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Call(methodName, value);
        }

        internal void Wake()
        {
            if (activeSelf && !prefab)
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                    behaviour.Wake();
        }

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(child => child.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
        /// <summary>
        /// Inactive children are included, unlike Unity's default, which leaves them out.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => gameObject.Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }
    }

    public class MonoBehaviour : Component
    {
        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        internal void Call(string method, object value = null)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        // runs at once up to the first yield, then on in the frames that follow
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.FindAll(c => c.routine == routine).ForEach(c => c.done = true);
        public void StopAllCoroutines() => Engine.coroutines.FindAll(c => c.owner == this).ForEach(c => c.done = true);
        public static void print(object message) => Console.WriteLine(message);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        object waitFor;
        float until;
        int frame = -1;

        internal void Step()
        {
            if (done || frame == Engine.frameCount || Time.time < until || waitFor is Coroutine inner && !inner.done)
                return;
            frame = Engine.frameCount;
            done = !routine.MoveNext();
            waitFor = done ? null : routine.Current;
            if (waitFor is WaitForSeconds wait)
                until = Time.time + wait.seconds;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // the stand-in player's handle on the engine: runs frames, empties the scene
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;

        // one frame: Start before a script's first Update, Update on every active script, then the coroutines
        public static void RunFrame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!behaviour || !behaviour.gameObject.activeSelf || !behaviour.awake)
                    continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                behaviour.Call("Update");
            }
            foreach (Coroutine coroutine in coroutines.ToList())
                if (coroutine.owner)
                    coroutine.Step();
            coroutines.RemoveAll(c => c.done || !c.owner);
            scene.RemoveAll(g => !g);
            Input.keysDown.Clear();
        }

        // empties the scene and the prefs kept in memory, as a new start of the player
        public static void Clear()
        {
            scene.ForEach(g => Object.Destroy(g));
            scene.Clear();
            coroutines.Clear();
            PlayerPrefs.DeleteAll();
            AudioSource.played.Clear();
            Time.time = 0;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
