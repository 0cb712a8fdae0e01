// Stand-in for the Unity engine (a host program, not rebuilt): game objects, components and
// transforms with only the members the game's scripts call. No rendering.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unity destroys the object at the end of the frame; here it is switched off and cut loose at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (null != go)
            {
                go.SetActive(false);
                go.transform.SetParent(null, false);
            }
        }
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (null == transform.parent || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// As in Unity, the new component's Awake runs before AddComponent returns.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (null != awake)
            {
                awake.Invoke(component, null);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; private set; }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation.eulerAngles = value; }
        }

        /// <summary>
        /// World position: the parents' offsets added up (no rotation or scale in this stand-in).
        /// </summary>
        public Vector3 position
        {
            get { return null == parent ? localPosition : parent.position + localPosition; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parent = newParent;
            if (worldPositionStays)
            {
                localPosition = null == newParent ? world : world - newParent.position;
            }
        }
    }
}
