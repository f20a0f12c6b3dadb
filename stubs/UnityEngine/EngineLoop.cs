// Stand-in for the Unity engine's player loop, the host's part of the engine: RunFrame advances the game
// time by one step and calls Start, Update and LateUpdate on the active, enabled MonoBehaviours, steps the
// coroutines and carries out what Destroy asked for. Reset empties the scene (for tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> sMethods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static int FrameCount;

        public static void Reset()
        {
            Objects.Clear();
            sCoroutines.Clear();
            sDestroys.Clear();
            FrameCount = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
        }

        /// <summary>
        /// No OnEnable, OnDisable, OnDestroy or FixedUpdate is ever called in this stub, unlike
        /// Unity.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            FrameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            MonoBehaviour[] behaviours = Objects.ToArray().SelectMany(go => go.GetComponents<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour mb in behaviours)
                if (Live(mb) && !mb.mStarted)
                {
                    mb.mStarted = true;
                    Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in behaviours)
                if (Live(mb))
                    Call(mb, "Update");
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (!(c.mOwner != null && c.mOwner.gameObject.activeInHierarchy))
                    sCoroutines.Remove(c);
                else if (sCoroutines.Contains(c) && Ready(c))
                    Step(c);
            }
            foreach (MonoBehaviour mb in behaviours)
                if (Live(mb))
                    Call(mb, "LateUpdate");
            foreach (KeyValuePair<Object, float> due in sDestroys.Where(d => d.Value <= Time.time).ToArray())
            {
                sDestroys.Remove(due);
                due.Key.DestroyNow();
            }
        }

        static bool Live(MonoBehaviour mb)
        {
            return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            sDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        // Awake runs once per MonoBehaviour, when its object is in the scene and active.
        internal static void Awaken(GameObject go)
        {
            if (!go.mInScene || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (!mb.mAwoken)
                {
                    mb.mAwoken = true;
                    Call(mb, "Awake");
                }
            foreach (Transform child in go.transform.mChildren.ToArray())
                Awaken(child.gameObject);
        }

        // Calls a method without parameters by name, at any access level; an exception is logged, as Unity does.
        internal static void Call(object target, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(target.GetType(), name);
            if (!sMethods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = key.Key; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                sMethods[key] = method;
            }
            try
            {
                // An IEnumerator Start or Awake is not run as a coroutine here: Invoke only
                // creates the iterator, which is dropped, so its body never runs, while Unity
                // starts it as a coroutine.
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // The routine is started and stepped even when the owner's object is inactive; Unity
            // refuses to start it and logs an error.
            Coroutine c = new Coroutine { mOwner = owner, mRoutine = routine };
            sCoroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            sCoroutines.RemoveAll(c => ReferenceEquals(c.mOwner, owner));
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                c.mDone = true;
                sCoroutines.Remove(c);
                return;
            }
            object wait = c.mRoutine.Current;
            if (wait is IEnumerator nested)
                wait = StartCoroutine(c.mOwner, nested);
            c.mWait = wait;
            c.mResumeAt = wait is WaitForSeconds w ? Time.time + w.mSeconds : 0f;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.mWait)
            {
                case WaitForSeconds _: return Time.time >= c.mResumeAt;
                case Coroutine other: return other.mDone;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                default: return true;
            }
        }
    }
}
