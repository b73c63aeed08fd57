// Stand-in for the Unity engine's object model: Object, GameObject, Component, MonoBehaviour,
// Transform and RectTransform, with the transform hierarchy and Unity's null for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        internal Object Copy() => (Object)MemberwiseClone();

        public static void Destroy(Object o) => Engine.Destroy(o);
        public static void DontDestroyOnLoad(Object o) => Engine.Keep(o);
        public static T FindObjectOfType<T>() where T : Object => Engine.Components<T>().FirstOrDefault();
        /// <summary>
        /// The cast makes this stub throw InvalidCastException for any original that is not a
        /// GameObject, such as a component, while Unity clones a component along with its
        /// GameObject.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate((GameObject)original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, kept;
        /// <summary>
        /// A plain field, so this stub takes any string as a tag, while Unity throws when a tag
        /// that is not defined is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Register(this);
        }

        public Transform transform { get; internal set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => Engine.SetActive(this, value);
        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            T c = GetComponent<T>();
            if (c != null)
                return c;
            return transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(x => x != null);
        }

        /// <summary>
        /// Compares the whole name only, so a path with slashes finds nothing in this stub, unlike
        /// Unity, which walks such a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.destroyed);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            // Keeps world position and rotation but leaves localScale as it is, so world scale
            // changes under a scaled parent. Unity's parent setter keeps world scale as well.
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.rotation * Vector3.Scale(parent.lossyScale, localPosition) + parent.position;
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parent.lossyScale, l = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                localPosition = new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>
        /// Looks only at direct children by exact name, while Unity's Transform.Find also follows
        /// paths with slashes.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            if (relativeTo == Space.Self)
                Rotate(new Vector3(x, y, z));
            else
                rotation = Quaternion.Euler(x, y, z) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d != Vector3.zero)
                rotation = Quaternion.LookRotation(d);
        }
    }

    // anchors and offsets, pivot in the middle
    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax = new Vector2(1, 1), offsetMin, offsetMax;

        public Vector2 anchoredPosition
        {
            get => (offsetMin + offsetMax) * 0.5f;
            set
            {
                Vector2 d = value - anchoredPosition;
                offsetMin += d;
                offsetMax += d;
            }
        }

        public Vector2 sizeDelta
        {
            get => offsetMax - offsetMin;
            set
            {
                Vector2 c = anchoredPosition;
                offsetMin = c - value * 0.5f;
                offsetMax = c + value * 0.5f;
            }
        }

        // the rectangle on screen, in pixels from the bottom left
        public Rect screenRect
        {
            get
            {
                Rect p = parent is RectTransform r ? r.screenRect : new Rect(0, 0, Screen.width, Screen.height);
                float x0 = p.x + p.width * anchorMin.x + offsetMin.x, y0 = p.y + p.height * anchorMin.y + offsetMin.y;
                float x1 = p.x + p.width * anchorMax.x + offsetMax.x, y1 = p.y + p.height * anchorMax.y + offsetMax.y;
                return new Rect(x0, y0, x1 - x0, y1 - y0);
            }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Uses only anchors and offsets, ignoring rotation, scale and any camera, unlike Unity,
        /// which tests the rectangle's transformed corners.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 point)
        {
            Rect r = rect.screenRect;
            return point.x >= r.x && point.x <= r.x + r.width && point.y >= r.y && point.y <= r.y + r.height;
        }
    }

    public class HideInInspector : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
