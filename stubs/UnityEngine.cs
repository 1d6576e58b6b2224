// Stand-in for the Unity engine: the members that src/ calls, in Unity's order, and Engine, which plays frames.
// It renders, animates and sounds nothing: it keeps the state set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Engine
    {
        public static List<GameObject> scene = new List<GameObject>();
        const float frame = 1f / 64;
        static float time;
        static Dictionary<IEnumerator, float> waiting = new Dictionary<IEnumerator, float>();

        // Plays frames for that time, one at least: Start before a script's first Update, then due coroutines.
        public static void Play(float seconds)
        {
            float end = time + seconds;
            do
            {
                time += frame;
                foreach (MonoBehaviour script in scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
                {
                    if (!script.started)
                    {
                        script.started = true;
                        Call(script, "Start", null);
                    }
                    Call(script, "Update", null);
                }
                foreach (IEnumerator due in waiting.Keys.Where(w => waiting[w] <= time).ToList())
                {
                    waiting.Remove(due);
                    Resume(due);
                }
            }
            while (time < end);
        }

        // Empties the scene: each script is disabled, and the coroutines end.
        public static void Clear()
        {
            foreach (GameObject obj in scene)
            {
                obj.SetActive(false);
            }
            scene.Clear();
            waiting.Clear();
        }

        // Runs a coroutine up to its next yield.
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Every yield must be a WaitForSeconds, or the cast throws. Unity also accepts
                // null, which waits one frame, and other yield instructions.
                waiting.Add(routine, time + ((WaitForSeconds)routine.Current).seconds);
            }
        }

        internal static bool Call(Component component, string methodName, object value)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            return method != null;
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            activeSelf = true;
            Engine.scene.Add(this);
        }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// A tag that matches no active object gives null, as in Unity. A tag that is not defined
        /// also gives null here, whereas Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.scene.Find(o => o.tag == tag && o.activeInHierarchy);
        }

        /// <summary>
        /// Adding a script runs only its OnEnable here. Unity runs Awake first, and this stub never
        /// calls Awake at all.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                Engine.Call(component, "OnEnable", null);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only this object's own scripts get OnEnable or OnDisable. Unity also calls them on the
        /// scripts of active children whose state in the hierarchy changes.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                activeSelf = value;
                SendMessage(value ? "OnEnable" : "OnDisable", null, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Calls the named method, private ones too, on every script of this object.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component component in components.ToList())
            {
                received |= Engine.Call(component, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, value, options);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 position, eulerAngles;
        internal Transform parent;
        List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            this.parent = parent;
            parent.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class RuntimeAnimatorController
    {
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            runtimeAnimatorController = controller;
        }
    }

    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public string playing { get; private set; }

        public void Play(string stateName)
        {
            playing = stateName;
        }
    }

    public class Animation : Component
    {
        public string playing { get; private set; }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }

        public void CrossFade(string animation)
        {
            playing = animation;
        }
    }
}

namespace UnityEngine.UI
{
}
