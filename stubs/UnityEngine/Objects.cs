// Stand-in for the Unity engine's object model: Object (with Unity's "destroyed equals null"),
// GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject and Transform (world position
// from the parents' positions and scales; rotation is kept but not applied to children).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        private static bool Vivo(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static implicit operator bool(Object o) { return Vivo(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool va = Vivo(a), vb = Vivo(b);
            if (!va || !vb) return va == vb;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && !Vivo(this)); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Here the root of a child is kept on load. Unity only keeps root objects and warns
            // when DontDestroyOnLoad is called on a child.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.Clone(original, parent); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // The rotation argument is ignored in this stub, while Unity also gives the copy that
            // rotation.
            T copia = Engine.Clone(original, parent);
            GameObject go = copia as GameObject ?? (copia as Component).gameObject;
            go.transform.position = position;
            return copia;
        }

        internal object CloneRaw() { return MemberwiseClone(); }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool keepOnLoad;
        internal bool isPrefab;
        private readonly Transform _transform;

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws for a tag that the project
        /// does not define.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform.gameObjectField = this;
            components.Add(_transform);
            Engine.Register(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get { return activeSelfField && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        [Obsolete("use SetActive")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            List<Behaviour> antes = Engine.ActiveBehaviours(this);
            activeSelfField = value;
            Engine.ActivationChanged(this, antes);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Engine.Attach(this, c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T) return c as T;
            return null;
        }

        public T[] GetComponents<T>() where T : class { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() where T : class { return _transform.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() where T : class { return _transform.GetComponentsInChildren<T>(false); }

        public static GameObject Find(string name) { return Engine.Find(name); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.FindWithTag(tag); }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            // Only Cube gets a BoxCollider, and every other shape a MeshCollider, with no
            // MeshFilter. Unity gives spheres a SphereCollider, and capsules and cylinders a
            // CapsuleCollider.
            if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>();
            else go.AddComponent<MeshCollider>();
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;
        internal bool awoken, started;

        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField.transform; } }
        public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }
        public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }

        public T GetComponent<T>() where T : class { return gameObjectField.GetComponent<T>(); }

        public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) where T : class
        {
            T[] todos = GetComponentsInChildren<T>(includeInactive);
            return todos.Length > 0 ? todos[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            List<T> lista = new List<T>();
            Recoger(transform, includeInactive, lista);
            return lista.ToArray();
        }

        private static void Recoger<T>(Transform t, bool inactivos, List<T> lista) where T : class
        {
            if (!inactivos && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.components)
                if (!c.destroyed && c is T) lista.Add(c as T);
            foreach (Transform hijo in t.children.ToArray())
                Recoger(hijo, inactivos, lista);
        }

        // Resets the engine's own bookkeeping on a fresh copy made by Instantiate.
        internal virtual void AfterClone()
        {
            awoken = false;
            started = false;
            destroyed = false;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Engine.EnabledChanged(this);
            }
        }

        internal bool isActiveAndEnabled { get { return enabledField && !destroyed && gameObjectField.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.AddCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float waitUntil;
        internal int lastFrame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p)
        {
            // World position and scale survive reparenting, as in Unity, but the local angles stay
            // as they were, so the world rotation changes where Unity would keep it.
            Vector3 mundo = position;
            Vector3 escala = lossyScale;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
            position = mundo;
            Vector3 escalaPadre = p != null ? p.lossyScale : Vector3.one;
            localScale = new Vector3(Div(escala.x, escalaPadre.x), Div(escala.y, escalaPadre.y), Div(escala.z, escalaPadre.z));
        }

        internal void SetParentLocal(Transform p)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
        }

        private static float Div(float a, float b) { return Math.Abs(b) < 1e-6f ? a : a / b; }

        public Transform root { get { return _parent == null ? this : _parent.root; } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = _parent != null ? _parent.lossyScale : Vector3.one;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (_parent == null) return localPosition;
                Vector3 s = _parent.lossyScale;
                Vector3 p = _parent.position;
                // The parent's rotation is not applied, while Unity rotates the local offset by
                // it.
                return new Vector3(p.x + localPosition.x * s.x, p.y + localPosition.y * s.y, p.z + localPosition.z * s.z);
            }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 s = _parent.lossyScale;
                Vector3 p = _parent.position;
                localPosition = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
            }
        }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 e = localEulerAngles;
                // Angles are summed per axis, which matches Unity's composed rotation only when
                // all the rotations share one axis.
                if (_parent != null) e = e + _parent.eulerAngles;
                return new Vector3(Angulo(e.x), Angulo(e.y), Angulo(e.z));
            }
            set
            {
                Vector3 p = _parent != null ? _parent.eulerAngles : Vector3.zero;
                localEulerAngles = new Vector3(Angulo(value.x - p.x), Angulo(value.y - p.y), Angulo(value.z - p.z));
            }
        }

        private static float Angulo(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

        /// <summary>
        /// This is again per-axis addition, while Unity's Rotate turns about the local axes, so
        /// results differ once several axes are involved.
        /// </summary>
        public void Rotate(Vector3 eulers) { localEulerAngles = new Vector3(Angulo(localEulerAngles.x + eulers.x), Angulo(localEulerAngles.y + eulers.y), Angulo(localEulerAngles.z + eulers.z)); }

        /// <summary>
        /// The move is along world axes here, while Unity's Translate without a Space argument
        /// moves along the object's local axes.
        /// </summary>
        public void Translate(Vector3 translation) { position = position + translation; }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string n)
        {
            // Only a direct child's exact name matches, while Unity's Find also accepts a
            // slash-separated path.
            foreach (Transform t in children)
                if (!t.destroyed && t.gameObject.name == n) return t;
            return null;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal override void AfterClone()
        {
            base.AfterClone();
            children = new List<Transform>();
            _parent = null;
        }
    }
}
