// Stand-in for the Unity engine, written for this project (not Unity's code): objects, components,
// GameObject and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Engine.QueueDestroy(obj, t);
        }

        /// <summary>
        /// Both overloads here cast the original to GameObject, so passing a component or any other
        /// object throws InvalidCastException, unlike Unity, which clones a component's whole
        /// GameObject and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = ((GameObject)(Object)original).transform;
            return (T)(Object)Engine.Clone((GameObject)(Object)original, t.position, t.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)(Object)Engine.Clone((GameObject)(Object)original, position, rotation);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awake;

        public Transform transform => go.transform;
        public GameObject gameObject => go;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled { get => on; set => Engine.SetEnabled(this, value); }
        public bool isActiveAndEnabled => on && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);
    }

    public class ScriptableObject : Object { }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this, awake = true };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeFlag;
        /// <summary>
        /// activeInHierarchy is internal in this stub, so game code cannot read it, unlike Unity,
        /// where it is public.
        /// </summary>
        internal bool activeInHierarchy => activeFlag && !destroyed && (transform.parentT == null || transform.parentT.go.activeInHierarchy);

        /// <summary>
        /// Only the plain name is matched in this stub, unlike Unity, where a name containing '/'
        /// is read as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeInHierarchy && o.name == name);
        /// <summary>
        /// An undefined tag just gives null in this stub, unlike Unity, which throws an exception
        /// for a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.activeInHierarchy && o.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        public void SetActive(bool value) => Engine.SetActive(this, value);
        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.go.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                T found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, Activator.CreateInstance<T>(), true);

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Engine.Send(c, methodName, value);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;

        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.position + parentT.rotation.Rotate(localPos);
            set => localPos = parentT == null ? value : parentT.rotation.Inverse().Rotate(value - parentT.position);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation.Times(localRot);
            set => localRot = parentT == null ? value : parentT.rotation.Inverse().Times(value);
        }

        /// <summary>
        /// eulerAngles has no setter in this stub, unlike Unity, where assigning eulerAngles sets
        /// the rotation.
        /// </summary>
        public Vector3 eulerAngles => rotation.ToEuler();
        public Vector3 up => rotation.Rotate(Vector3.up);
        public Vector3 right => rotation.Rotate(new Vector3(1, 0, 0));
        public Vector3 forward => rotation.Rotate(Vector3.forward);

        public void Translate(Vector3 translation) => position += rotation.Rotate(translation);
        public void Rotate(Vector3 eulers) => localRot = localRot.Times(Quaternion.Euler(eulers));
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are searched, by exact name, unlike Unity, where the name can be a
        /// path such as a child's child.
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.go.name == n);
        public void SetParent(Transform parent, bool worldPositionStays) => Engine.SetParent(this, parent, worldPositionStays);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
