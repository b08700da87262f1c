// Stand-in for the Unity engine's objects: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with Unity's destroyed-equals-null rule and Instantiate's copying.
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
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) && IsNull(b) || ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object o)
        {
            return o is Object other ? this == other : o == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed || o is Component c && c.gameObject.destroyed;
        }

        public static void Destroy(Object o)
        {
            Engine.toDestroy.Add(o);
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original, null);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        // Copies the object with its children and components, and points references inside the
        // copied hierarchy at the copies.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject root = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<GameObject> sources = new List<GameObject>();
            Collect(root.transform, sources);
            foreach (GameObject source in sources)
            {
                // Copies every field, private ones included, and leaves other references such as
                // arrays or lists of non-Object items shared with the original. Unity's
                // Instantiate copies only serialized fields and gives the copy collections of its
                // own.
                map[source] = source.MemberwiseClone();
                source.components.ForEach(c => map[c] = c.MemberwiseClone());
            }
            foreach (object copy in map.Values.ToList())
            {
                Remap(copy, map);
            }
            foreach (GameObject source in sources)
            {
                GameObject copy = (GameObject)map[source];
                Engine.objects.Add(copy);
                copy.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.awoken = m.started = m.enabledState = false);
            }
            GameObject rootCopy = (GameObject)map[root];
            rootCopy.transform.parentT = null;
            rootCopy.ownScene = Engine.building ?? Engine.active;
            if (parent != null)
            {
                rootCopy.transform.SetParent(parent, false);
            }
            return (T)map[original];
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            t.children.ForEach(c => Collect(c, list));
        }

        static void Remap(object copy, Dictionary<object, object> map)
        {
            for (Type t = copy.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(copy);
                    if (value is Object && map.TryGetValue(value, out object mapped))
                    {
                        f.SetValue(copy, mapped);
                    }
                    else if (value is IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        IList fresh = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list)
                        {
                            fresh.Add(item != null && map.TryGetValue(item, out object m) ? m : item);
                        }
                        f.SetValue(copy, fresh);
                    }
                }
            }
        }

        public override string ToString()
        {
            // Gives the bare name, while Unity's ToString adds the type in brackets, as in "Cube
            // (UnityEngine.GameObject)".
            return name;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform t;
        internal Scene ownScene;
        internal bool active = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            t = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.go = this;
            components.Add(t);
            ownScene = Engine.building ?? Engine.active;
            Engine.objects.Add(this);
            foreach (Type type in types.Where(x => !typeof(Transform).IsAssignableFrom(x)))
            {
                AddComponent(type);
            }
        }

        public Transform transform => t;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (t.parentT == null || t.parentT.gameObject.activeInHierarchy);
        public Scene scene => t.parentT != null ? t.parentT.gameObject.scene : ownScene;

        public void SetActive(bool value)
        {
            active = value;
            if (!activeInHierarchy)
            {
                // Deactivating an object stops the coroutines of its behaviours and its children's.
                Engine.coroutines.Where(c => c.owner.transform.IsChildOf(t)).ToList().ForEach(c => c.done = true);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (t is RectTransform existing)
                {
                    return existing;
                }
                RectTransform rt = new RectTransform { go = this, parentT = t.parentT, children = t.children, localPosition = t.localPosition, localRotation = t.localRotation, localScale = t.localScale };
                components[components.IndexOf(t)] = rt;
                t.parentT?.children.Insert(t.parentT.children.IndexOf(t), rt);
                t.parentT?.children.Remove(t);
                t.children.ForEach(c => c.parentT = rt);
                t = rt;
                return rt;
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.go = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object carries gives an empty array here, while Unity throws for a tag
            // not defined in the project.
            return Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();
        }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(this);
            t.parentT?.children.Remove(t);
            t.children.ToList().ForEach(c => c.gameObject.DestroyNow());
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name
        {
            get => go.name;
            set => go.name = value;
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledState;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Invocation { target = this, method = methodName, at = Engine.now + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Invocation { target = this, method = methodName, at = Engine.now + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentT;
            set => SetParent(value);
        }

        public Vector3 position
        {
            // Adds the parent's position and ignores its rotation and scale, while Unity
            // transforms localPosition by both; the setter subtracts in the same plain way.
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (p == null)
            {
                go.ownScene = go.scene;
            }
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public bool IsChildOf(Transform other)
        {
            return this == other || parentT != null && parentT.IsChildOf(other);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            // Reads and writes localPosition's x and y with no anchors or pivot, while in Unity
            // anchoredPosition is measured from the anchor reference point.
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
