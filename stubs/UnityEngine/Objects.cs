// Stand-in for the Unity engine (UnityEngine): objects, components, the transform hierarchy,
// cameras, renderers, particles, bodies and box colliders. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>A destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Equals compares references only here, so a destroyed object does not equal null, unlike
        /// Unity, whose Equals treats a destroyed object like null, as == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, parent);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>Copies the original's whole GameObject hierarchy; references inside it point at the copies.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.isAsset = false;
            copy.transform.parent = parent;
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
                            f.SetValue(c, mapped);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)source.MemberwiseClone();
            copy.components = new List<Component>();
            map[source] = copy;
            Engine.objects.Add(copy);
            foreach (Component c in source.components)
            {
                var cc = (Component)c.MemberwiseClone();
                cc.gameObject = copy;
                if (cc is MonoBehaviour mb) mb.awoken = mb.started = false;
                map[c] = cc;
                copy.components.Add(cc);
            }
            copy.transform = (Transform)map[source.transform];
            copy.transform.parentTransform = null;
            copy.transform.children = new List<Transform>();
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>A GameObject goes with its children; a component goes alone.</summary>
        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once here: the object leaves the scene list and its
            // parent immediately. Unity destroys at the end of the current frame.
            if (obj is GameObject g)
            {
                g.transform.parent = null;
                Engine.objects.Remove(g);
                foreach (Transform child in g.transform.children.ToList())
                    Destroy(child.gameObject);
                foreach (Component c in g.components)
                    c.destroyed = true;
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
            if (obj != null) obj.destroyed = true;
        }

        public static void DestroyObject(Object obj) => Destroy(obj);

        /// <summary>The components of this type on active objects of the running scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf = true;
        /// <summary>A prefab: kept out of the running scene until it is instantiated.</summary>
        public bool isAsset;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && !isAsset
            && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>This object's and its active children's, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(components.OfType<T>());
            foreach (Transform child in transform.children)
                if (child.gameObject.activeSelf)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs to the first yield at once; the frame loop resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Advance(new Engine.Routine { owner = this, body = routine });
        public void StopAllCoroutines() => Engine.StopRoutines(this);
    }

    /// <summary>position is the parent's position plus localPosition; scale and rotation do not carry.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            // Setting parent keeps localPosition here, so the world position moves to follow the
            // new parent, unlike Unity's parent setter, which keeps the world position.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        internal Vector2 lossyScale
        {
            get
            {
                Vector2 s = parentTransform == null ? new Vector2(1, 1) : parentTransform.lossyScale;
                return new Vector2(s.x * localScale.x, s.y * localScale.y);
            }
        }

        public Transform GetChild(int index) => children[index];
        public int childCount => children.Count;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, drag, angularDrag;
        public float mass = 1;
        internal Vector2? target;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>The body goes there at the next physics step instead of moving by its velocity.</summary>
        public void MovePosition(Vector2 position) => target = position;
    }

    /// <summary>A box centred on its object, its size scaled by localScale up the hierarchy.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1080, pixelHeight = 1920;
        public Color backgroundColor;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / pixelHeight - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public class Sprite : Object { }

    /// <summary>Keeps what is set so that it can be read back.</summary>
    public class Material : Object
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetColor(string property, Color color) => values[property] = color;
        public void SetInt(string property, int value) => values[property] = value;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Material material;
    }

    public class SpriteMask : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        Color startColor;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Clear does nothing here, unlike Unity, which removes the system's live particles.
        /// </summary>
        public void Clear() { }
        public MainModule main => new MainModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }
}
