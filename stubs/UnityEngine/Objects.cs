// A plain stand-in of the Unity engine, not the engine: the objects of a scene and their components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Sets only this object's flag, so in this stub the children of an inactive object keep
        /// running; Unity deactivates them in the hierarchy.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Transform parent;
        /// <summary>
        /// In this stub a world rotation that the parent's rotation does not change, unlike Unity's
        /// Transform.rotation; only position follows the parent.
        /// </summary>
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position);
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
    }

    /// <summary>An axis-aligned box of the given size, centred on its object.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        float Gap(Collider other, int axis) =>
            System.Math.Abs(transform.position[axis] - other.transform.position[axis]) - (size[axis] + other.size[axis]) / 2;

        internal bool Overlaps(Collider other) => Gap(other, 0) < 0 && Gap(other, 1) < 0 && Gap(other, 2) < 0;

        internal bool Touches(Vector3 centre, float radius)
        {
            float squares = 0;
            for (int axis = 0; axis < 3; axis++)
            {
                float outside = System.Math.Max(0, System.Math.Abs(centre[axis] - transform.position[axis]) - size[axis] / 2);
                squares += outside * outside;
            }
            return squares < radius * radius;
        }
    }

    /// <summary>No gravity, no collisions and no moving: forces only change the velocity (mass 1).</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
    }

    /// <summary>Makes no sound: counts the plays.</summary>
    public class AudioSource : Behaviour
    {
        public int playCount;

        public void Play() => playCount++;
    }

    /// <summary>Renders nothing.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// In this stub a disabled camera still counts; Unity's Camera.main takes an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects
            .Where(o => o.activeSelf && o.CompareTag("MainCamera"))
            .SelectMany(o => o.components.OfType<Camera>()).FirstOrDefault();
    }
}
