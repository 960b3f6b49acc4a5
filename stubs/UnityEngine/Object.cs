// Stand-in for the Unity engine, not the engine itself: objects, components and prefab cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string _name = "";
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a._destroyed;
            bool bNull = ReferenceEquals(b, null) || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object obj)
        {
            Engine.PendingDestroys.Add(obj);
        }

        public static Object FindObjectOfType(Type type, bool includeInactive) =>
            Engine.Objects.Where(o => includeInactive ? !o.isAsset : o.activeInHierarchy)
                .SelectMany(o => o._components).FirstOrDefault(type.IsInstanceOfType);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        /// <summary>
        /// Clones the whole object tree as a live scene object: fresh components with their public
        /// fields copied, and references into the copied tree pointed at the copies.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(root, copies);
            copy.name = root.name + "(Clone)";
            copy.transform.localPosition = root.transform.position;
            copy.transform.localRotation = root.transform.rotation;
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                // Only public instance fields are copied here. Unity also copies private fields
                // marked SerializeField, and gives the copy its own instances of serializable
                // plain classes. In this stub, objects that are neither engine objects, arrays nor
                // lists stay shared with the original.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
                }
            }
            return copies[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, _activeSelf = source._activeSelf };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source._components.Skip(1))
            {
                copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, copies).transform.Attach(copy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o)
            {
                return copies.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array)
            {
                var arrayCopy = (Array)array.Clone();
                for (int i = 0; i < arrayCopy.Length; i++)
                {
                    arrayCopy.SetValue(Remap(array.GetValue(i), copies), i);
                }
                return arrayCopy;
            }
            if (value is IList list)
            {
                var listCopy = (IList)Activator.CreateInstance(list.GetType());
                foreach (object item in list)
                {
                    listCopy.Add(Remap(item, copies));
                }
                return listCopy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _asset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            _name = name;
            Attach(new Transform());
            Engine.Objects.Add(this);
        }

        public Transform transform => (Transform)_components[0];
        public bool activeSelf => _activeSelf;
        internal bool isAsset => _asset || transform.parent != null && transform.parent.gameObject.isAsset;
        public bool activeInHierarchy => !_asset && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            _activeSelf = value;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>() => activeInHierarchy
            ? GetComponents<T>().Concat(transform._children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray()
            : new T[0];

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!_components.Any(required.Type.IsInstanceOfType))
                {
                    AddComponent(required.Type);
                }
            }
            return Attach((Component)Activator.CreateInstance(type));
        }

        internal Component Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public string tag => _gameObject.tag;

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();

        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped in this stub, whereas Unity keeps them in the attribute's min and
        /// max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type Type { get; }

        public RequireComponent(Type type)
        {
            Type = type;
        }
    }
}
