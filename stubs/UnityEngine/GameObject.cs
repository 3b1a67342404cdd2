// Stand-in for the Unity engine's objects: a loaded scene's GameObjects and components, without a
// renderer or a frame loop. AddComponent does what a loaded scene does: it fills the null serialized
// references with blank objects named after their fields (missing art is a blank placeholder), then
// sends Awake, OnEnable and Start at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity copies the original's field values; here only the name is carried over, with
            // "(Clone)" added, onto a fresh component.
            return (T)(Object)new GameObject(original.name + "(Clone)").AddComponent(original.GetType());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>
        /// Defaults to (0,0,0) here, whereas Unity's default scale is (1,1,1).
        /// </summary>
        public Vector3 localScale { get; set; }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            for (var t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && typeof(Object).IsAssignableFrom(field.FieldType) && field.GetValue(component) == null)
                    {
                        field.SetValue(component, Blank(field.FieldType, field.Name));
                    }
                }
            }
            Send(component, "Awake");
            if (activeSelf) Send(component, "OnEnable");
            // Start runs at once here; Unity defers it until just before the object's first frame
            // update.
            Send(component, "Start");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            // Only this object's components are notified; Unity also deactivates child objects in
            // the hierarchy.
            foreach (var component in components.ToArray()) Send(component, value ? "OnEnable" : "OnDisable");
        }

        static Object Blank(Type type, string name)
        {
            if (type == typeof(GameObject)) return new GameObject(name);
            if (type == typeof(Transform)) return new GameObject(name).transform;
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name).AddComponent(type);
            var blank = (Object)Activator.CreateInstance(type);
            blank.name = name;
            return blank;
        }

        // Unity's messages: the most derived method of that name, whatever its access.
        static void Send(Component component, string message)
        {
            for (var t = component.GetType(); t != null; t = t.BaseType)
            {
                var method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                return;
            }
        }
    }
}
