// Stand-in for the Unity engine, not the engine itself: the scene and its frame loop, driven by the host program.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> Objects = new List<GameObject>();
        internal static List<Object> PendingDestroys = new List<Object>();
        static Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Marks an object tree as an asset (a prefab): it takes no part in the loop or the physics,
        /// and Instantiate of it makes a live copy in the scene.
        /// </summary>
        public static void MakeAsset(GameObject gameObject)
        {
            gameObject._asset = true;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            // This loop sends only Start, Update and LateUpdate. Unity also sends Awake, OnEnable
            // and FixedUpdate, which scripts never receive here.
            foreach (MonoBehaviour behaviour in Live().Where(b => !b._started).ToList())
            {
                behaviour._started = true;
                Send(behaviour, "Start");
            }
            // Physics2D.Step runs exactly once per frame here, while Unity steps physics on a
            // fixed timestep, zero or more times per frame.
            Physics2D.Step();
            List<MonoBehaviour> started = Live().Where(b => b._started).ToList();
            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in started.Where(b => !b._destroyed && b.enabled && b.gameObject.activeInHierarchy))
                {
                    Send(behaviour, message);
                }
            }
            foreach (Object obj in PendingDestroys.ToList())
            {
                if (obj is GameObject gameObject)
                {
                    gameObject.transform.Attach(null);
                    Remove(gameObject);
                }
                else if (obj is Component component)
                {
                    component._destroyed = true;
                    component.gameObject._components.Remove(component);
                }
            }
            PendingDestroys.Clear();
            Input.EndFrame();
        }

        public static void Clear()
        {
            Objects.Clear();
            PendingDestroys.Clear();
            Physics2D.Clear();
            Input.EndFrame();
        }

        internal static void Send(GameObject gameObject, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                Send(behaviour, message, argument);
            }
        }

        /// <summary>
        /// Unity messages are found by name, public or not, the most derived first.
        /// </summary>
        static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            Type type = behaviour.GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }
                _messages[(type, message)] = method;
            }
            method?.Invoke(behaviour, arguments);
        }

        static IEnumerable<MonoBehaviour> Live() =>
            Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled);

        static void Remove(GameObject gameObject)
        {
            gameObject._destroyed = true;
            gameObject._components.ForEach(c => c._destroyed = true);
            gameObject.transform._children.ForEach(c => Remove(c.gameObject));
            Objects.Remove(gameObject);
        }
    }
}
