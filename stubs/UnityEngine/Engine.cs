// Stand-in for the Unity engine's player loop, not Unity's code: the loaded scene's objects, the
// messages, coroutines and invokes of each frame, scene loading, prefab copies, and the few calls
// that the host (the example, or a test) makes in Unity's place. All of it is internal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float step = 0.02f;
        internal static Action[] scenes = new Action[0];
        internal static int sceneIndex = -1, pendingScene = -1;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static bool building;
        internal static float deltaTime = step;
        internal static double now;
        static float fixedDebt;
        static int frame;
        static List<Routine> routines = new List<Routine>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal int frame;
            internal double until;
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(o => o.activeInHierarchy);

        /// <summary>Replaces the scene at once: its builder creates every object, then the active ones wake.</summary>
        internal static void Load(int index)
        {
            objects.ForEach(o => o.engineDestroyed = true);
            objects.Clear(); doomed.Clear(); routines.Clear(); invokes.Clear();
            sceneIndex = index;
            pendingScene = -1;
            building = true;
            scenes[index]();
            building = false;
            foreach (var root in objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToList())
                Wake(root);
        }

        /// <summary>Awake (once) and OnEnable for an object that just became active, and its active children.</summary>
        internal static void Wake(GameObject o)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.engineAwoken)
                {
                    b.engineAwoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled) Send(b, "OnEnable");
            }
            foreach (Transform child in o.transform)
                if (child.gameObject.activeSelf) Wake(child.gameObject);
        }

        /// <summary>Drops the coroutines and invokes of objects that are no longer active.</summary>
        internal static void Forget()
        {
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            invokes.RemoveAll(i => !i.target.gameObject.activeInHierarchy);
        }

        internal static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step) && !Application.engineQuit; i++) Frame();
        }

        internal static void Frame()
        {
            if (pendingScene >= 0) Load(pendingScene);
            frame++;
            foreach (var b in Behaviours())
                if (!b.engineStarted && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.engineStarted = true;
                    Send(b, "Start");
                }
            // One physics step for every 0.02 s of scaled time.
            for (fixedDebt += step * Time.timeScale; fixedDebt > step * 0.999f; fixedDebt -= step)
            {
                deltaTime = step;
                Each("FixedUpdate");
                Rigidbody2D.EngineStep();
            }
            deltaTime = step * Time.timeScale;
            now += deltaTime;
            Each("Update");
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && frame >= r.frame && now >= r.until - 1e-4) Resume(r);
            foreach (var i in invokes.ToList())
                if (now >= i.due - 1e-4 && invokes.Remove(i)) Send(i.target, i.method);
            Each("LateUpdate");
            if (doomed.Count == 0) return;
            doomed.ForEach(Kill);
            doomed.Clear();
            Forget();
        }

        static List<MonoBehaviour> Behaviours() => Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Each(string message)
        {
            foreach (var b in Behaviours())
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
        }

        static void Kill(GameObject o)
        {
            o.engineDestroyed = true;
            objects.Remove(o);
            o.transform.engineParent?.engineChildren.Remove(o.transform);
            foreach (Transform child in o.transform) Kill(child.gameObject);
        }

        /// <summary>Calls a message by name, private ones too; an exception is logged, as Unity does.</summary>
        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                Guard(() => { method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); return true; });
        }

        static bool Guard(Func<bool> action)
        {
            try { return action(); }
            catch (Exception e) { Console.Error.WriteLine(e); return false; }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
        }

        internal static void StopRoutine(IEnumerator body) => routines.RemoveAll(r => r.body == body);

        /// <summary>Runs to the next yield; a routine stopped meanwhile, even from inside, is not resumed.</summary>
        static void Resume(Routine r)
        {
            if (!Guard(r.body.MoveNext) || !routines.Contains(r))
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame + 1;
            r.until = r.body.Current is WaitForSeconds wait ? now + wait.seconds : 0;
        }

        /// <summary>Instantiate: copies the prefab with its children and components; references inside the copy point at the copies.</summary>
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, null, map);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            if (copy.activeSelf) Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(o.name) { tag = o.tag, layer = o.layer, activeSelf = o.activeSelf };
            map[o] = c;
            map[o.transform] = c.transform;
            c.transform.engineParent = parent;
            parent?.engineChildren.Add(c.transform);
            c.transform.engineOffset = o.transform.engineOffset;
            c.transform.rotation = o.transform.rotation;
            foreach (var k in o.components.Skip(1))
            {
                var n = (Component)k.EngineClone();
                n.gameObject = c;
                if (n is MonoBehaviour m) m.engineAwoken = m.engineStarted = false;
                c.components.Add(n);
                map[k] = n;
            }
            foreach (Transform child in o.transform) Clone(child.gameObject, c.transform, map);
            return c;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (!(value is Object[] array)) return value;
            var result = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array[i], map), i);
            return result;
        }

        // The host's own calls.

        /// <summary>Takes an object out of the scene, to be copied by Instantiate.</summary>
        internal static void MakePrefab(GameObject o) => o.enginePrefab = true;

        /// <summary>A collision of two objects at a relative speed, sent to both unless their layers are set apart.</summary>
        internal static void Collide(GameObject a, GameObject b, float speed)
        {
            if (Physics2D.GetIgnoreLayerCollision(a.layer, b.layer)) return;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var s in self.components.OfType<MonoBehaviour>().ToList())
                    Send(s, "OnCollisionEnter2D", new Collision2D { gameObject = other, relativeVelocity = new Vector2(speed, 0) });
        }

        /// <summary>Starts a test from a clean engine: nothing it sets lasts from another test.</summary>
        internal static void Reset()
        {
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Physics2D.engineIgnored.Clear();
            CnInputManager.engineAxes.Clear();
            AudioSource.enginePlayed.Clear();
            Advertisement.engineShown.Clear();
            Social.engineScores.Clear();
            Application.engineQuit = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            pendingScene = -1;
        }
    }
}
