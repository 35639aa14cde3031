// Stand-in for the Unity engine's object model, not Unity's code: Object (with Unity's null for
// destroyed objects), GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool engineDestroyed;
        internal virtual bool engineGone => engineDestroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object equals null; Equals stays by reference.
        public static bool operator ==(Object a, Object b) => EngineLive(a) ? ReferenceEquals(a, b) : !EngineLive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        static bool EngineLive(Object o) => (object)o != null && !o.engineGone;

        internal Object EngineClone() => (Object)MemberwiseClone();

        /// <summary>Takes effect at the end of the frame, children included.</summary>
        public static void Destroy(Object obj)
        {
            // A component passed here is ignored, unlike Unity, which removes that component at
            // the end of the frame.
            if (obj is GameObject o) Engine.doomed.Add(o);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
            => Engine.Copy(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool enginePrefab;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && !enginePrefab && !engineDestroyed
            && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// No message runs here, unlike Unity, which sends Awake and OnEnable at once on an active
        /// object; the engine sends them when it wakes the object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (Engine.building) return;
            if (!was && activeInHierarchy) Engine.Wake(this);
            if (was && !activeInHierarchy) Engine.Forget();
        }

        /// <summary>
        /// A name with "/" is matched whole, unlike Unity, which reads it as a path.
        /// </summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(o => o.name == name);
        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(o => o.tag == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool engineGone => gameObject.engineDestroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool engineAwoken, engineStarted;

        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopRoutine(routine);
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));
    }

    /// <summary>
    /// position is in world space: the parent's position plus this transform's offset. rotation is
    /// the transform's own and is not passed on to children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform engineParent;
        internal List<Transform> engineChildren = new List<Transform>();
        internal Vector3 engineOffset;

        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => engineParent == null ? engineOffset : engineParent.position + engineOffset;
            set => engineOffset = engineParent == null ? value : value - engineParent.position;
        }

        public Transform parent
        {
            get => engineParent;
            set
            {
                Vector3 world = position;
                engineParent?.engineChildren.Remove(this);
                engineParent = value;
                value?.engineChildren.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Finds direct children by exact name only, unlike Unity, which also takes a path.
        /// </summary>
        public Transform Find(string n) => engineChildren.FirstOrDefault(c => c.name == n);
        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
        public IEnumerator GetEnumerator() => engineChildren.ToList().GetEnumerator();
    }
}
