// A plain stand-in for the Unity engine's objects, frame loop, input and scenes, written from what the
// game's scripts call, plus what example/ and the tests need to build scenes and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Copies the object and its components, each field that named the original's parts naming the copy's.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Copies only this object's components, unlike Unity, which also copies child objects;
            // each copy is shallow, so a list field stays shared with the original, where Unity
            // gives the copy its own serialized list.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            var parts = new Dictionary<object, object> { [original] = copy, [original.transform] = copy.transform };
            foreach (Component component in original.components)
                copy.components.Add((Component)(parts[component] = component.MemberwiseClone()));
            foreach (Component component in copy.components)
                for (Type type = component.GetType(); type != null; type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is object value && parts.TryGetValue(value, out object own))
                            field.SetValue(component, own);
            copy.transform.localScale = original.transform.localScale;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in copy.components.ToList())
                Engine.Send(component, "Awake");
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only a component is removed, and at once; a GameObject passed here stays, whereas
            // Unity destroys it, and does so later in the frame.
            if (obj is Component component)
                component.gameObject.components.Remove(component);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            // The Transform is not put in components, so GetComponent<Transform>() gives null
            // here, unlike Unity.
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>())
                if (!required.type.IsAbstract && !components.Any(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (Engine.objects.Contains(this))
                Engine.Send(component, "Awake");
            return component;
        }
    }

    /// <summary>
    /// A component's name is its own field, null unless set, while in Unity it is its GameObject's
    /// name.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Position and rotation relative to the parent; the world ones follow it.</summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // The parent's scale is not applied, unlike Unity.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public void Rotate(float x, float y, float z) => localRotation *= Quaternion.Euler(new Vector3(x, y, z));
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield, then a step each frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Yielded values are never read: each routine resumes once a frame whatever it yields,
            // unlike Unity's waits.
            if (routine.MoveNext())
                Engine.coroutines.Add((this, routine));
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class WaitForFixedUpdate { }

    public static class Engine
    {
        public static readonly List<GameObject> objects = new();
        public static bool quit;
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new();

        internal static List<T> All<T>() => objects.ToList().SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void Send(Component component, string message, params object[] args)
        {
            var key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public static void Frame()
        {
            Time.frameCount++;
            for (List<MonoBehaviour> fresh; (fresh = All<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0;)
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            // FixedUpdate runs exactly once a frame, unlike Unity, where it runs once per elapsed
            // fixed step.
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
                Send(behaviour, "FixedUpdate");
            foreach (var coroutine in coroutines.ToList())
                if (!coroutine.routine.MoveNext())
                    coroutines.Remove(coroutine);
            Physics.Step();
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
                Send(behaviour, "Update");
            foreach (var due in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(due);
                Send(due.owner, due.method);
            }
            if (SceneManager.pending != null)
                SceneManager.Load(SceneManager.pending);
        }

        internal static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            Physics.contacts.Clear();
        }
    }

    public static class Time
    {
        public static int frameCount;
        public static float fixedDeltaTime = 0.02f;
        public static float time => frameCount * fixedDeltaTime;
    }

    public enum KeyCode { W, A, S, D, Mouse0, Escape }

    /// <summary>Set by the caller frame by frame.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new(), released = new();
        public static float mouseX, mouseY;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0f;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>There is no renderer: nothing is drawn.</summary>
    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new();
        public static string current;
        internal static string pending;

        /// <summary>At the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
                throw new ArgumentException($"No scene is registered under the name '{sceneName}'.");
            pending = sceneName;
        }

        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);

        public static void Load(string sceneName)
        {
            pending = null;
            Engine.Clear();
            current = sceneName;
            scenes[sceneName]();
        }
    }
}
