// A stand-in for the Unity engine, not the engine: objects, components and prefab copies, with
// only the members that the game scripts call. Scene.cs runs the frame loop in the host's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool alive => true;

        public static implicit operator bool(Object o) => o != null && o.alive;

        // Copies the hierarchy under the original, component by component, and points the copies'
        // references to objects of that hierarchy at their copies.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            foreach (GameObject g in Scene.objects.Where(g => g.transform.Under(root.transform)).ToList())
            {
                var copy = (GameObject)g.MemberwiseClone();
                // Arrays and lists held in fields stay shared with the original, where Unity
                // copies serialized ones.
                copy.components = g.components.Select(c => (Component)c.MemberwiseClone()).ToList();
                copies[g] = copy;
                for (int i = 0; i < g.components.Count; i++)
                    copies[g.components[i]] = copy.components[i];
                Scene.objects.Add(copy);
            }
            foreach (Object copy in copies.Values)
                for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(copy) is Object o && copies.TryGetValue(o, out Object mapped))
                            f.SetValue(copy, mapped);
            var top = (GameObject)copies[root];
            top.name += "(Clone)";
            // Always activates the copy; Unity keeps the original's active state, so an inactive
            // original gives an inactive copy.
            top.active = true;
            top.transform.parent = null;
            top.transform.position = position;
            top.transform.rotation = rotation;
            return copies[original];
        }

        /// <summary>
        /// Takes only GameObjects: a component passed here throws InvalidCastException, where Unity
        /// destroys just that component.
        /// </summary>
        public static void Destroy(Object o) => Scene.dying.Add((GameObject)o);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        public bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.objects.Add(this);
        }

        public Transform transform { get; private set; }

        internal override bool alive => !destroyed;

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake is sent here; Unity calls Awake during AddComponent on an active object.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public static GameObject Find(string name) => Scene.objects.Find(g => g.name == name && Scene.Active(g));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
        public Collider collider => (Collider)GetComponent(typeof(Collider));
        public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));

        internal override bool alive => gameObject;

        public Component GetComponent(string type) => gameObject.GetComponent(type);

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine_Auto(IEnumerator routine) => Scene.Resume(this, routine);
    }

    // Keeps its place and turn relative to its parent, so children follow the parent.
    public class Transform : Component
    {
        private Transform up;
        private Vector3 localPosition;
        private Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => up;
            set { Vector3 p = position; Quaternion r = rotation; up = value; position = p; rotation = r; }
        }

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + up.rotation * localPosition;
            set => localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
        }

        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value.Unit() : Quaternion.Inverse(up.rotation) * value.Unit();
        }

        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);

        public void Translate(Vector3 move) => position += rotation * move;

        internal bool Under(Transform top) => this == top || up != null && up.Under(top);
    }

    public class Renderer : Component { public Material material; }
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
    }
    public class Collider : Component { public float radius = 0.5f; public bool isTrigger; }
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true until set false by hand; Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }
    public class TextMesh : Component { public string text; }
    public class AudioClip : Object { }
    public class Texture2D : Object { }
    public class Material : Object { }

    // A plain top-down view: world x and z map to screen x and y, 10 pixels a unit, centred on
    // the camera.
    public class Camera : Component
    {
        /// <summary>
        /// Takes the first active Camera; Unity takes the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Scene.All<Camera>().FirstOrDefault();

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2 + (p.x - c.x) * 10, Screen.height / 2 + (p.z - c.z) * 10, c.y - p.y);
        }
    }
}
