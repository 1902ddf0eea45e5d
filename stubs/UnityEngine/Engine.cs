// A plain stand-in of the Unity engine, not the engine: the frame loop, time, input, physics queries
// and quitting. Engine.Frame plays one frame of the engine with the keys a player holds.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour target, string method, long frame)> invokes = new List<(MonoBehaviour, string, long)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static long frame;

        /// <summary>
        /// One frame of Time.deltaTime with these keys held: Start, FixedUpdate, triggers, Update, the
        /// Invokes that are due, then a pending scene load.
        /// </summary>
        public static void Frame(params string[] keys) => Frame(true, keys);

        /// <summary>The same frame; fixedStep false plays one on which no physics step falls: no FixedUpdate, no triggers.</summary>
        public static void Frame(bool fixedStep, params string[] keys)
        {
            Input.last = Input.held;
            Input.held = new HashSet<string>(keys);
            foreach (MonoBehaviour behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (fixedStep)
            {
                foreach (MonoBehaviour behaviour in Running())
                    Send(behaviour, "FixedUpdate");
                Triggers();
            }
            foreach (MonoBehaviour behaviour in Running())
                Send(behaviour, "Update");
            for (var due = Due(); due.Count > 0; due = Due())
                foreach (var call in due)
                    Send(call.target, call.method);
            frame++;
            if (SceneManager.Load())
            {
                objects.Clear();
                invokes.Clear();
                touching.Clear();
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float seconds) =>
            invokes.Add((target, method, frame + (long)System.Math.Ceiling(seconds / Time.deltaTime - 0.001)));

        internal static IEnumerable<Collider> Colliders() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Collider>());

        static List<(MonoBehaviour target, string method, long frame)> Due()
        {
            var due = invokes.Where(call => call.frame <= frame).ToList();
            invokes.RemoveAll(call => call.frame <= frame);
            return due;
        }

        static IEnumerable<MonoBehaviour> Running() =>
            objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList())
                .Where(b => b.enabled && b.gameObject.activeSelf);

        /// <summary>
        /// Only Enter and Stay are sent in this stub: a pair that stops overlapping gets no
        /// OnTriggerExit, and no Rigidbody is needed. Unity sends OnTriggerExit and needs a
        /// Rigidbody on one of the pair.
        /// </summary>
        static void Triggers()
        {
            List<Collider> all = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int a = 0; a < all.Count; a++)
                for (int b = a + 1; b < all.Count; b++)
                    if ((all[a].isTrigger || all[b].isTrigger) && all[a].Overlaps(all[b]))
                        now.Add((all[a], all[b]));
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach ((Collider a, Collider b) in now)
            {
                string message = before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                SendAll(a.gameObject, message, b);
                SendAll(b.gameObject, message, a);
            }
        }

        static void SendAll(GameObject target, string message, Collider other)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, message, other);
        }

        /// <summary>Calls a message by name, private or not, as the engine does.</summary>
        static void Send(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            found?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 seconds in this stub, unlike Unity, where deltaTime is the measured length
        /// of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        Return = 13,
    }

    /// <summary>Keys by Unity's names ("w", "up", "space", "return", "escape", ...), as Engine.Frame holds them.</summary>
    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>();

        public static bool GetKey(string name) => held.Contains(name);

        public static bool GetKeyDown(KeyCode key) => Pressed(key.ToString().ToLowerInvariant());

        /// <summary>
        /// In this stub only Jump, on space, is known, and any other name gives false; Unity reads
        /// button names from its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && Pressed("space");

        public static float GetAxisRaw(string axisName) =>
            axisName == "Horizontal" ? Axis("d", "right") - Axis("a", "left")
            : axisName == "Vertical" ? Axis("w", "up") - Axis("s", "down") : 0;

        static float Axis(string key, string arrow) => GetKey(key) || GetKey(arrow) ? 1 : 0;

        static bool Pressed(string name) => held.Contains(name) && !last.Contains(name);
    }

    public static class Application
    {
        public static bool quitRequested;

        /// <summary>
        /// Only raises a flag that the callers read; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide,
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public static bool CheckSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            Engine.Colliders().Any(c => (layerMask & 1 << c.gameObject.layer) != 0
                && !(c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                && c.Touches(position, radius));
    }
}
