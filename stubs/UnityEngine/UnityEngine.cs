// Stand-in for the Unity engine, which is the host and cannot run here: only the members that
// src/, example/ and tests/ call, written from those callers. Objects live in memory, Awake and
// OnDestroy are sent by reflection, and Engine.RunFrame() runs one frame of coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Clones a GameObject: a new one with a copy of each component, then Awake to the copies.
        /// </summary>
        public static Object Instantiate(Object aOriginal)
        {
            GameObject original = (GameObject)aOriginal;
            GameObject clone = new GameObject(original.name + "(Clone)");
            foreach (Component component in original.m_Components)
            {
                clone.Attach(component.Copy());
            }
            foreach (Component component in clone.m_Components)
            {
                Engine.SendMessage(component, "Awake");
            }
            return clone;
        }

        /// <summary>
        /// Destroys a GameObject and its children at once.
        /// </summary>
        public static void Destroy(Object aObject)
        {
            ((GameObject)aObject).DestroyNow();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string aName)
        {
            name = aName;
            transform = new Transform();
            transform.gameObject = this;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            Engine.SendMessage(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        internal void Attach(Component aComponent)
        {
            aComponent.gameObject = this;
            m_Components.Add(aComponent);
        }

        /// <summary>
        /// Leaves the parent, sends OnDestroy and stops the coroutines of each component, then
        /// destroys the children.
        /// </summary>
        internal void DestroyNow()
        {
            transform.SetParent(null, false);
            foreach (Component component in m_Components)
            {
                Engine.SendMessage(component, "OnDestroy");
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        /// <summary>
        /// Field values are kept; Attach gives the copy its own GameObject.
        /// </summary>
        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public sealed class Transform : Component
    {
        internal List<Transform> m_Children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int aIndex)
        {
            return m_Children[aIndex];
        }

        /// <summary>
        /// There are no positions here, so aWorldPositionStays changes nothing.
        /// </summary>
        public void SetParent(Transform aParent, bool aWorldPositionStays)
        {
            if (parent != null)
            {
                parent.m_Children.Remove(this);
            }
            parent = aParent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator aRoutine)
        {
            return Engine.StartCoroutine(this, aRoutine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    /// <summary>
    /// A routine run over frames; a stopped routine never ends.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal object m_Yielded;
        internal bool m_Ended;

        /// <summary>
        /// Null waits one frame, a Coroutine until it has ended, an AsyncOperation until isDone.
        /// </summary>
        internal bool IsWaiting()
        {
            if (m_Yielded is Coroutine routine)
            {
                return !routine.m_Ended;
            }
            return m_Yielded is AsyncOperation operation && !operation.isDone;
        }
    }

    public class AsyncOperation
    {
        internal int m_DoneFrame;
        public bool isDone { get { return Engine.m_Frame >= m_DoneFrame; } }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>
    /// Assets held in memory, as a Unity project's Resources folder holds them.
    /// </summary>
    public static class Resources
    {
        static private Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        public static void Add(string aPath, Object aAsset)
        {
            m_Assets[aPath] = aAsset;
        }

        /// <summary>
        /// Done from the next frame on, with the asset under aPath or null where there is none.
        /// </summary>
        public static ResourceRequest LoadAsync(string aPath)
        {
            m_Assets.TryGetValue(aPath, out Object asset);
            return new ResourceRequest { asset = asset, m_DoneFrame = Engine.m_Frame + 1 };
        }
    }

    /// <summary>
    /// The engine's player loop and messages.
    /// </summary>
    public static class Engine
    {
        internal static int m_Frame;
        static private List<Coroutine> m_Running = new List<Coroutine>();

        /// <summary>
        /// Resumes each running routine whose yield is over; routines started in this frame wait
        /// for the next.
        /// </summary>
        public static void RunFrame()
        {
            m_Frame++;
            foreach (Coroutine routine in m_Running.ToArray())
            {
                if (m_Running.Contains(routine) && !routine.IsWaiting())
                {
                    Step(routine);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour aOwner, IEnumerator aRoutine)
        {
            Coroutine routine = new Coroutine { m_Owner = aOwner, m_Routine = aRoutine };
            m_Running.Add(routine);
            Step(routine);
            return routine;
        }

        internal static void StopCoroutines(MonoBehaviour aOwner)
        {
            m_Running.RemoveAll(routine => routine.m_Owner == aOwner);
        }

        private static void Step(Coroutine aRoutine)
        {
            if (aRoutine.m_Routine.MoveNext())
            {
                aRoutine.m_Yielded = aRoutine.m_Routine.Current;
            }
            else if (m_Running.Remove(aRoutine))
            {
                aRoutine.m_Ended = true;
            }
        }

        /// <summary>
        /// Calls the most-derived parameterless method of that name, whatever its access.
        /// </summary>
        internal static void SendMessage(Component aComponent, string aMessage)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type type = aComponent.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(aMessage, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(aComponent, null);
                    return;
                }
            }
        }
    }

    public static class Debug
    {
        public static void Log(object aMessage)
        {
            Console.WriteLine(aMessage);
        }

        public static void LogWarning(object aMessage)
        {
            Console.WriteLine("Warning: " + aMessage);
        }

        public static void LogError(object aMessage)
        {
            Console.Error.WriteLine("Error: " + aMessage);
        }
    }

    /// <summary>
    /// Only in signatures: there are no positions here.
    /// </summary>
    public struct Vector3
    {
    }
}
