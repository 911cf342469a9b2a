// Stand-in for the Unity player's own loop, the part that has no public API: it holds the scene's
// objects, runs frames with their messages, coroutines and destroys, and records the scenes asked
// for and quitting. It does not render, play sound or simulate physics response.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines =
            new List<(MonoBehaviour, IEnumerator, double)>();
        private static readonly List<(GameObject obj, double due)> doomed = new List<(GameObject, double)>();
        private static bool unloadScene;
        internal static int frame;

        /// <summary>
        /// The scenes SceneManager.LoadScene asked for, in order.
        /// </summary>
        public static readonly List<string> ScenesAsked = new List<string>();
        public static bool QuitAsked { get; internal set; }

        /// <summary>
        /// Destroys every object and starts again from an empty scene at time zero.
        /// </summary>
        public static void Reset()
        {
            KillAll();
            routines.Clear();
            doomed.Clear();
            ScenesAsked.Clear();
            Physics2D.contacts.Clear();
            FMODUnity.RuntimeManager.Instances.Clear();
            unloadScene = false;
            QuitAsked = false;
            frame = 0;
        }

        /// <summary>
        /// Sets a field by name, as a scene file sets a script's serialized fields.
        /// </summary>
        public static void Set(object target, string field, object value) =>
            (target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingFieldException(target.GetType().Name, field)).SetValue(target, value);

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.fixedDeltaTime); n > 0; n--)
            {
                Frame();
            }
        }

        /// <summary>
        /// Runs one frame in which fixedSteps fixed steps fall due; more than one is a slow frame.
        /// </summary>
        public static void Frame(int fixedSteps = 1)
        {
            for (int n = fixedSteps; n > 0; n--)
            {
                frame++;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = fixedSteps * Time.fixedDeltaTime;
            Send("Update");
            foreach (var r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (r.wake <= Time.time + 1e-4)
                {
                    routines.Remove(r);
                    StartCoroutine(r.owner, r.routine);
                }
            }
            Send("LateUpdate");
            foreach (var d in doomed.Where(d => d.due <= Time.time + 1e-4).ToArray())
            {
                doomed.Remove(d);
                if (d.obj)
                {
                    d.obj.Kill();
                }
            }
            if (unloadScene)
            {
                unloadScene = false;
                KillAll();
            }
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds game time.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 1e-3)));
            }
        }

        internal static void Destroy(GameObject obj, float t) => doomed.Add((obj, Time.time + t));

        internal static void LoadScene(string sceneName)
        {
            ScenesAsked.Add(sceneName);
            unloadScene = true;
        }

        // A message is the script's own method of that name, private or public.
        internal static void Call(Behaviour target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        // Start runs once for every enabled script before its first FixedUpdate or Update.
        private static void Send(string message)
        {
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Live())
            {
                Call(b, message);
            }
        }

        // The components of type T on the objects active in the scene.
        internal static IEnumerable<T> Active<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

        private static IEnumerable<MonoBehaviour> Live() =>
            objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()).Where(b => b.on);

        private static void KillAll()
        {
            foreach (GameObject o in objects.ToArray().Where(o => o))
            {
                o.Kill();
            }
        }
    }
}
