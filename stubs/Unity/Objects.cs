// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// RectTransform, MonoBehaviour and coroutines. Only what the game's scripts call, with the
// behaviour they rely on (see Engine for the frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastInstanceId;
        readonly int instanceId = ++lastInstanceId;
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name { get => objectName; set => objectName = value; }

        public int GetInstanceID() => instanceId;

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => instanceId;
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => Engine.Instantiate(original, parent, null);

        /// <summary>
        /// The rotation argument is ignored here, while Unity gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Instantiate(original, null, position);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Engine.Instantiate(original, parent, position);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;

        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when a tag that is not defined
        /// is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AttachComponent(new RectTransform());
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy) Engine.Activated(this);
            else if (wasActive && !activeInHierarchy) Engine.Deactivated(this);
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, nonPublic: true);
            AttachComponent(component);
            Engine.Added(component);
            return component;
        }

        internal void AttachComponent(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>Calls the named method, public or not, on every component that has it.</summary>
        public void SendMessage(string methodName, object value = null) => Engine.SendMessage(this, methodName, value);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            Engine.Advance(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal long readyFrame;
        internal double wakeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum Space { World, Self }

    /// <summary>
    /// Positions only: the world position is the parent's position plus the local position;
    /// rotation and scale are kept but never applied to children.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Matches only a direct child's exact name; Unity's Find also takes a slash-separated path
        /// to a deeper child.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            Attach(newParent);
            if (worldPositionStays) position = world;
            if (!wasActive && gameObject.activeInHierarchy) Engine.Activated(gameObject);
            else if (wasActive && !gameObject.activeInHierarchy) Engine.Deactivated(gameObject);
        }

        /// <summary>
        /// Adds the offset straight to localPosition without turning it by the rotation, which
        /// Unity does for its default Space.Self.
        /// </summary>
        public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(xAngle, yAngle, zAngle, Space.Self);

        /// <summary>
        /// relativeTo is ignored and the angles simply add to eulerAngles; Unity composes the
        /// rotations, so World and Self give different results there and angles do not simply add.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
            => localRotation.eulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    /// <summary>Every transform of the stand-in is a RectTransform; anchoredPosition is x, y of localPosition.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}
