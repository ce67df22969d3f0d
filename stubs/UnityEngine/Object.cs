// A stand-in for the Unity engine, which can't be had here: the base objects and components the
// game calls, doing only the plain work.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        /// <summary>
        /// Calls the named method of this component, public or not and also when a base class
        /// declares it privately, as Unity sends its messages. A method taking one argument gets
        /// value; one taking none is called without it. Its exceptions come out unwrapped.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            MethodInfo method = null;
            for (Type type = GetType(); type != null && method == null; type = type.BaseType)
            {
                foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name != methodName || candidate.GetParameters().Length > 1) continue;
                    // With a value, prefer the overload that takes it.
                    if (method == null || (value != null) == (candidate.GetParameters().Length == 1)) method = candidate;
                }
            }
            if (method == null) return;
            object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { value };
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
    }

    public class GameObject : Object
    {
        public GameObject() : this("GameObject")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
        }

        public Transform transform { get; private set; }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            return component;
        }
    }

    public class Camera : Behaviour
    {
        private static Camera main;

        public static Camera mainCamera
        {
            get
            {
                if (main == null) main = new GameObject("Main Camera").AddComponent<Camera>();
                return main;
            }
        }
    }
}
