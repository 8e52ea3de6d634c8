// Stand-in for the Unity engine: objects, components, messages, coroutines and frames, with only
// the members that the game's scripts call. The host (a test or the example) plays it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: it opens a scene, steps frames and pauses the device.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// Destroys every object, kept ones too, and makes an empty scene of that name active.
        /// </summary>
        public static void OpenScene(string sceneName)
        {
            foreach (GameObject gameObject in objects.ToArray())
                gameObject.Destroy();

            SceneManager.Open(sceneName);
        }

        /// <summary>
        /// One frame: a scene allowed to activate becomes active, behaviours not started yet get
        /// Start, then every running coroutine advances once.
        /// </summary>
        public static void Step(float deltaTime)
        {
            // No Update or LateUpdate is sent in a frame here, unlike Unity, which calls them on
            // every enabled behaviour; scripts here advance only through Start, messages and
            // coroutines.
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            SceneManager.ActivateLoadedScene();

            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                    // As on a device, each behaviour hears once that the application is not paused.
                    behaviour.Send("OnApplicationPause", false);
                }
            }

            foreach (MonoBehaviour behaviour in LiveBehaviours())
                behaviour.ResumeCoroutines();
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (behaviour.started)
                    behaviour.Send("OnApplicationPause", paused);
            }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

            foreach (GameObject gameObject in objects)
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.components)
                    {
                        if (component is MonoBehaviour behaviour)
                            behaviours.Add(behaviour);
                    }
                }
            }

            return behaviours;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class Object
    {
        public string name;

        internal bool destroyed;

        public static void DestroyImmediate(Object obj)
        {
            obj.Destroy();
        }

        /// <summary>
        /// Only a GameObject can be passed here: a component throws an InvalidCastException, while
        /// Unity keeps the object that the component is on.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in Engine.objects)
            {
                T found = gameObject.activeInHierarchy ? gameObject.GetComponent<T>() : null;

                if (found != null)
                    return found;
            }

            return null;
        }

        internal virtual void Destroy()
        {
            destroyed = true;
        }

        /// <summary>
        /// As in the engine, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xIsNull = ReferenceEquals(x, null) || x.destroyed;
            bool yIsNull = ReferenceEquals(y, null) || y.destroyed;

            if (xIsNull || yIsNull)
                return xIsNull && yIsNull;

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";

        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        bool active = true;
        // activeInHierarchy as the components last heard it.
        bool live = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// The name is matched whole here, so a path with slashes finds nothing, unlike Unity,
        /// which follows such a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(gameObject => gameObject.name == name && gameObject.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.Find(gameObject => gameObject.tag == tag && gameObject.activeInHierarchy);
        }

        /// <summary>
        /// Awake and OnEnable run at once on an active object, else when it is first activated.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);

            if (live && component is MonoBehaviour behaviour)
                behaviour.Enable();

            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                    return found;
            }

            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectComponents(found, includeInactive);
            return found.ToArray();
        }

        void CollectComponents<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;

            foreach (Component component in components)
            {
                if (component is T match)
                    found.Add(match);
            }

            foreach (Transform child in transform.children)
                child.gameObject.CollectComponents(found, includeInactive);
        }

        public void SetActive(bool value)
        {
            active = value;
            UpdateLive();
        }

        /// <summary>
        /// Brings this object and its children in line with activeInHierarchy: OnEnable (after Awake
        /// the first time) when it turns true, OnDisable and the end of their coroutines when false.
        /// </summary>
        internal void UpdateLive()
        {
            bool nowLive = activeInHierarchy;

            if (destroyed || nowLive == live)
                return;

            live = nowLive;

            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (live)
                        behaviour.Enable();
                    else
                        behaviour.Disable();
                }
            }

            foreach (Transform child in transform.children.ToArray())
                child.gameObject.UpdateLive();
        }

        internal override void Destroy()
        {
            if (destroyed)
                return;

            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Destroy();

            destroyed = true;

            foreach (Component component in components)
            {
                if (component is MonoBehaviour behaviour)
                    behaviour.Destroyed(live);

                component.destroyed = true;
            }

            if (transform.parent != null)
                transform.parent.children.Remove(transform);

            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);

            parent = newParent;

            if (newParent != null)
                newParent.children.Add(this);

            gameObject.UpdateLive();
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Finds a descendant by a path of child names such as "AnimationHolder/Text"; null if none.
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;

            foreach (string childName in path.Split('/'))
            {
                found = found.children.Find(child => child.gameObject.name == childName);

                if (found == null)
                    break;
            }

            return found;
        }
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>
    /// Has no enabled flag, unlike Unity's Behaviour; a behaviour here runs whenever its object is
    /// active in the hierarchy.
    /// </summary>
    public class Behaviour : Component
    {
    }

    /// <summary>
    /// Messages (Awake, OnEnable, Start, OnApplicationPause, OnDisable, OnDestroy) are private
    /// methods found by name, as in the engine; an exception in one is logged, not thrown.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        readonly List<Coroutine> coroutines = new List<Coroutine>();
        bool awoken;

        /// <summary>
        /// Starts on an inactive object too, unlike Unity, which refuses and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            // Runs at once up to its first yield, as in the engine.
            coroutine.Run();
            return coroutine;
        }

        /// <summary>
        /// A method that does not exist throws a NullReferenceException here, where Unity logs an
        /// error instead.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)FindMessage(methodName).Invoke(this, null));
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        internal void ResumeCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
                coroutine.Resume();

            coroutines.RemoveAll(coroutine => coroutine.done);
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }

            if (!destroyed)
                Send("OnEnable");
        }

        internal void Disable()
        {
            foreach (Coroutine coroutine in coroutines)
                coroutine.done = true;

            coroutines.Clear();
            Send("OnDisable");
        }

        internal void Destroyed(bool wasLive)
        {
            if (wasLive)
                Disable();

            if (awoken)
                Send("OnDestroy");
        }

        internal void Send(string message, params object[] arguments)
        {
            MethodInfo method = FindMessage(message);

            if (method == null)
                return;

            try
            {
                method.Invoke(this, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
        }

        MethodInfo FindMessage(string name)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

                if (method != null)
                    return method;
            }

            return null;
        }
    }

    /// <summary>
    /// Advances once a frame from the frame after it started; WaitForSeconds holds it until that
    /// much Time has passed. An exception is logged and ends the coroutine.
    /// </summary>
    public sealed class Coroutine
    {
        internal bool done;

        readonly IEnumerator routine;
        readonly int startFrame = Time.frameCount;
        float resumeTime;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal void Resume()
        {
            if (Time.frameCount > startFrame && Time.time >= resumeTime)
                Run();
        }

        internal void Run()
        {
            if (done)
                return;

            try
            {
                if (routine.MoveNext())
                {
                    // Only WaitForSeconds holds a coroutine here; any other yielded value, an
                    // AsyncOperation or a nested Coroutine included, resumes it on the next frame,
                    // while Unity waits until that operation or coroutine is done.
                    WaitForSeconds wait = routine.Current as WaitForSeconds;
                    resumeTime = wait != null ? Time.time + wait.seconds : 0f;
                }
                else
                    done = true;
            }
            catch (Exception exception)
            {
                done = true;
                Debug.LogException(exception);
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;

        internal int doneFrame = int.MaxValue;

        public bool isDone
        {
            get { return Time.frameCount >= doneFrame; }
        }

        public float progress
        {
            // Jumps from 0 straight to 1 here, unlike Unity, whose progress rises and holds at 0.9
            // while allowSceneActivation is false.
            get { return isDone ? 1f : 0f; }
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class CanvasRenderer : Component
    {
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// Stops and restarts, but emits nothing: time is how long it has been playing.
    /// </summary>
    public class ParticleSystem : Component
    {
        float playTime;

        public bool isPlaying { get; private set; }

        public float time
        {
            get { return isPlaying ? Time.time - playTime : 0f; }
        }

        /// <summary>
        /// Continues a system already playing; starts a stopped one from the beginning.
        /// </summary>
        public void Play()
        {
            if (!isPlaying)
                playTime = Time.time;

            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Has no state machine: triggers are only taken, and the state played last runs as a
    /// one-second clip.
    /// </summary>
    public class Animator : Behaviour
    {
        float playTime;

        public static int StringToHash(string name)
        {
            // string.GetHashCode is randomized per process in .NET, so a hash here differs from
            // run to run, unlike Unity's fixed hash; hashes match only within one run.
            return name.GetHashCode();
        }

        public void SetTrigger(string name)
        {
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            playTime = Time.time - normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(Time.time - playTime);
        }
    }

    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// AddComponent ignores this attribute here, unlike Unity, which adds the required component
    /// along with the new one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
