// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and Transform:
// only what the game's scripts call, behaving as Unity does as far as the scripts can see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool IsDestroyed()
        {
            return destroyed;
        }

        private static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.IsDestroyed();
        }

        // 被销毁的对象与 null 相等，如同 Unity
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
            {
                return !Alive(a) && !Alive(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !Alive(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Returns only the name; Unity's ToString appends the type in parentheses.
            return name;
        }

        // 销毁在帧末生效
        public static void Destroy(Object obj)
        {
            if (Alive(obj))
            {
                Engine.destroyQueue.Add(obj);
            }
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = source.CloneTree(null, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Value is Component comp && !(comp is Transform))
                {
                    Engine.RemapFields(comp, map);
                }
            }
            copy.name = source.name + "(Clone)";
            // The rotation argument is ignored, and position is stored as localPosition, which
            // equals a world position only because the copy is made a root.
            copy.transform.localPosition = position;
            Engine.AddRoot(copy);
            if (copy.activeSelf)
            {
                Engine.Activate(copy);
            }
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly RectTransform rectTransform;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here, where Unity gives a plain Transform to
            // objects outside a UI.
            rectTransform = new RectTransform();
            rectTransform.gameObject = this;
            components.Add(rectTransform);
            Engine.AddRoot(this);
        }

        public Transform transform
        {
            get { return rectTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (rectTransform.parent == null || rectTransform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasLive = Engine.IsLive(this);
            active = value;
            bool nowLive = Engine.IsLive(this);
            if (!wasLive && nowLive)
            {
                Engine.Activate(this);
            }
            else if (wasLive && !nowLive)
            {
                Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // Unlike Unity's AddComponent on an active object, no Awake or OnEnable is sent here;
            // the component wakes only on a later Activate, such as after a scene build or
            // SetActive(true), and gets no Start or Update before then.
            if (c is Behaviour b)
            {
                Engine.behaviours.Add(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        // 深度优先；自身总是搜索；未激活的子物体连同其下一并跳过（除非 includeInactive）
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool includeInactive)
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in rectTransform.children)
            {
                if (includeInactive || child.gameObject.activeSelf)
                {
                    child.gameObject.Collect(list, includeInactive);
                }
            }
        }

        internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(name);
            Engine.RemoveRoot(copy);
            copy.active = active;
            map[this] = copy;
            map[rectTransform] = copy.rectTransform;
            copy.rectTransform.localPosition = rectTransform.localPosition;
            copy.rectTransform.localScale = rectTransform.localScale;
            copy.rectTransform.sizeDelta = rectTransform.sizeDelta;
            if (parent != null)
            {
                copy.rectTransform.parentTransform = parent;
                parent.children.Add(copy.rectTransform);
            }
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = c.CloneComponent();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
                if (cc is Behaviour b)
                {
                    Engine.behaviours.Add(b);
                }
            }
            foreach (Transform child in rectTransform.children)
            {
                child.gameObject.CloneTree(copy.rectTransform, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool IsDestroyed()
        {
            return destroyed || gameObject == null || gameObject.destroyed;
        }

        internal virtual Component CloneComponent()
        {
            // Fields are copied shallowly, so a List or any other reference that
            // Engine.RemapFields does not replace is shared between original and copy; Unity
            // copies serialized fields by value and leaves non-serialized ones at their initial
            // values.
            Component c = (Component)MemberwiseClone();
            c.destroyed = false;
            return c;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, as Unity's enabled property
        /// does; a behaviour disabled here simply stops getting Start, FixedUpdate and Update.
        /// </summary>
        public bool enabled = true;
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        internal override Component CloneComponent()
        {
            Behaviour b = (Behaviour)base.CloneComponent();
            b.awoken = false;
            b.enableCalled = false;
            b.started = false;
            return b;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Engine.coroutines)
            {
                if (co.owner == this && co.routine == routine)
                {
                    co.done = true;
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines)
            {
                if (co.owner == this)
                {
                    co.done = true;
                }
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 position
        {
            get
            {
                // Parent scale and rotation are ignored, unlike Unity, and there is no setter.
                Vector3 p = parentTransform == null ? new Vector3(0, 0, 0) : parentTransform.position;
                return new Vector3(p.x + localPosition.x, p.y + localPosition.y, p.z + localPosition.z);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            bool wasLive = Engine.IsLive(gameObject);
            if (parentTransform == null)
            {
                Engine.RemoveRoot(gameObject);
            }
            else
            {
                parentTransform.children.Remove(this);
            }
            // localPosition is kept, so the world position can change; Unity's SetParent keeps the
            // world position by default.
            parentTransform = newParent;
            if (newParent == null)
            {
                Engine.AddRoot(gameObject);
            }
            else
            {
                newParent.children.Add(this);
            }
            bool nowLive = Engine.IsLive(gameObject);
            if (!wasLive && nowLive)
            {
                Engine.Activate(gameObject);
            }
            else if (wasLive && !nowLive)
            {
                Engine.Deactivate(gameObject);
            }
        }

        // 按路径查找子物体，未激活的也能找到
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.gameObject.name == part && !child.IsDestroyed())
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
