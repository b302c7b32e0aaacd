// A stand-in for the Unity engine, not the engine itself: only what src/ and the example call, and a
// small frame loop (Frames) in place of the engine's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public static implicit operator bool(Object exists)
        {
            // Only a null check here; Unity's operator also gives false for an object that has
            // been destroyed.
            return exists != null;
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf = true;

        public GameObject()
        {
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here. In Unity, deactivating an object also stops its
            // behaviours' updates and its coroutines, but neither the static coroutine list nor
            // Frames reads this flag.
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return (Rigidbody) gameObject.GetComponent(typeof(Rigidbody)); }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: unlike Unity, setting it calls no OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class GUIText : Behaviour
    {
    }

    public class GUISkin : Object
    {
    }

    public class MonoBehaviour : Behaviour
    {
        // Each running coroutine with the time at which it is resumed.
        internal static readonly List<(IEnumerator routine, float due)> routines = new List<(IEnumerator, float)>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Step(routine);
            return new Coroutine {routine = routine};
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            routines.RemoveAll(r => r.routine == coroutine.routine);
        }

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Any yielded value other than WaitForSeconds waits a single frame here, a yielded
                // Coroutine included; Unity waits for a yielded Coroutine to finish.
                var wait = routine.Current as WaitForSeconds;
                routines.Add((routine, Time.time + (wait != null ? wait.seconds : Time.deltaTime)));
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode
    {
        Return,
        UpArrow,
        RightArrow,
        LeftArrow,
        O
    }

    public class Input
    {
        internal static KeyCode[] released = new KeyCode[0];

        public static bool GetKeyUp(KeyCode key)
        {
            return Array.IndexOf(released, key) >= 0;
        }
    }

    public class Time
    {
        // Every frame is one fixed step of 1/60 s.
        public static readonly float deltaTime = 1.0f / 60;
        public static float time;
    }

    public class PlayerPrefs
    {
        // Kept in a plain text file in the working folder, one key and its value a line.
        private const string path = "PlayerPrefs.txt";

        private static Dictionary<string, string> Read()
        {
            return File.Exists(path)
                ? File.ReadLines(path).ToDictionary(l => l.Substring(0, l.LastIndexOf(' ')), l => l.Substring(l.LastIndexOf(' ') + 1))
                : new Dictionary<string, string>();
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Read().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(path, prefs.Select(p => p.Key + " " + p.Value));
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x * (1 - t) + b.x * t, a.y * (1 - t) + b.y * t, a.z * (1 - t) + b.z * t);
        }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        // Turns +z to forward with y kept up: a turn about y (yaw), then a tilt about x (pitch).
        public static Quaternion LookRotation(Vector3 forward)
        {
            var yaw = Math.Atan2(forward.x, forward.z) / 2;
            var pitch = -Math.Atan2(forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z)) / 2;
            return new Quaternion((float) (Math.Cos(yaw) * Math.Sin(pitch)), (float) (Math.Sin(yaw) * Math.Cos(pitch)),
                (float) (-Math.Sin(yaw) * Math.Sin(pitch)), (float) (Math.Cos(yaw) * Math.Cos(pitch)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            var dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            // q and -q are the same rotation; the one nearer a is the shortest way.
            var sign = dot < 0 ? -1 : 1;
            var angle = Math.Acos(Math.Min(dot * sign, 1));
            double weightA = 1 - t, weightB = t;
            if (angle > 1e-4)
            {
                weightA = Math.Sin((1 - t) * angle) / Math.Sin(angle);
                weightB = Math.Sin(t * angle) / Math.Sin(angle);
            }
            weightB *= sign;
            return new Quaternion((float) (weightA * a.x + weightB * b.x), (float) (weightA * a.y + weightB * b.y),
                (float) (weightA * a.z + weightB * b.z), (float) (weightA * a.w + weightB * b.w));
        }

        public override string ToString()
        {
            return string.Format("({0:F3}, {1:F3}, {2:F3}, {3:F3})", x, y, z, w);
        }
    }

    // Not Unity's: one frame as the engine runs it. The clock moves one step, Input holds the keys
    // released in this frame, the coroutines that are due are resumed, then lateUpdate runs.
    public class Frames
    {
        public static void Run(Action lateUpdate, params KeyCode[] released)
        {
            Time.time += Time.deltaTime;
            Input.released = released;
            Predicate<(IEnumerator routine, float due)> isDue = r => r.due <= Time.time + 0.001f;
            var due = MonoBehaviour.routines.FindAll(isDue);
            MonoBehaviour.routines.RemoveAll(isDue);
            due.ForEach(r => MonoBehaviour.Step(r.routine));
            lateUpdate();
        }
    }
}
