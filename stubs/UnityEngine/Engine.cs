// Stand-in for the Unity engine (UnityEngine): the frame loop that the host calls, coroutines,
// a 2D physics step of boxes with no gravity, rotation or collision response, and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedClock;
        static int frame;

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal object wait;
            internal float due;
            internal bool stopped;
        }

        /// <summary>A fresh engine: no objects, time at 0, empty PlayerPrefs, remote config read anew.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            DG.Tweening.DOTween.Clear();
            Physics2D.touching.Clear();
            Firebase.RemoteConfig.FirebaseRemoteConfig.values = null;
            PlayerPrefs.DeleteAll();
            SceneManagement.SceneManager.pending = null;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = fixedClock = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Input.mousePosition = Vector3.zero;
        }

        internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>One frame of dt real seconds.</summary>
        public static void Frame(float dt = 1f / 60)
        {
            frame++;
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            // Awake runs here at the start of the next frame for each live behaviour not yet
            // woken, whereas Unity calls it as soon as the component is added to an active object.
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started && b.enabled))
            {
                b.started = true;
                Send(b, "Start");
            }
            fixedClock += Time.deltaTime;
            while (fixedClock >= Time.fixedDeltaTime)
            {
                fixedClock -= Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Resume(r => r.wait is WaitForFixedUpdate);
            }
            Each("Update");
            Resume(r => r.wait is WaitForSeconds ? Time.time >= r.due
                : r.wait is WaitForSecondsRealtime ? Time.realtimeSinceStartup >= r.due
                : r.wait == null && frame > r.due);
            DG.Tweening.DOTween.Update(Time.deltaTime);
            Each("LateUpdate");
            SceneManagement.SceneManager.LoadPending();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.started))
                if (b.enabled && b.gameObject.activeInHierarchy)
                    Send(b, message);
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
                methods[(b.GetType(), message)] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, args);
        }

        internal static void Advance(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            if (r.stopped) return;
            r.wait = r.body.Current;
            r.due = r.wait is WaitForSeconds s ? Time.time + s.seconds
                : r.wait is WaitForSecondsRealtime rt ? Time.realtimeSinceStartup + rt.seconds : frame;
            if (!routines.Contains(r)) routines.Add(r);
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.stopped) continue;
                // A routine whose owner's object is deactivated keeps running here, whereas Unity
                // stops a behaviour's coroutines when its GameObject is deactivated.
                if (r.owner == null) routines.Remove(r);
                else if (ready(r)) Advance(r);
            }
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner).ToList())
            {
                r.stopped = true;
                routines.Remove(r);
            }
        }
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Every body moves to its MovePosition target or by its velocity, all from positions read
        /// before the step, so a body under a moving body is not carried by it. Then each pair of
        /// boxes of different bodies that starts to overlap gets its enter message.
        /// </summary>
        internal static void Step(float dt)
        {
            var bodies = Engine.Live<Rigidbody2D>();
            var moves = bodies.Select(b => (body: b, to: b.target ?? b.position + b.velocity * dt)).ToList();
            foreach (var (body, to) in moves.OrderBy(m => Depth(m.body.transform)))
            {
                body.position = to;
                if (body.target == null)
                {
                    body.velocity = body.velocity * (1 / (1 + dt * body.drag));
                    body.angularVelocity *= 1 / (1 + dt * body.angularDrag);
                }
                body.target = null;
            }

            var colliders = Engine.Live<Collider2D>().Where(c => c.enabled).ToList();
            var owners = colliders.Select(c => c.attachedRigidbody).ToList();
            var boxes = colliders.Select(c =>
            {
                Vector2 p = c.transform.position, s = c.transform.lossyScale;
                return (x: p.x, y: p.y, w: Math.Abs(c.size.x * s.x) / 2, h: Math.Abs(c.size.y * s.y) / 2);
            }).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (owners[i] == owners[j]) continue;
                    if (Math.Abs(boxes[i].x - boxes[j].x) >= boxes[i].w + boxes[j].w || Math.Abs(boxes[i].y - boxes[j].y) >= boxes[i].h + boxes[j].h) continue;
                    var pair = (colliders[i], colliders[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair) && !touching.Contains((colliders[j], colliders[i]))) entered.Add(pair);
                }
            // Only enter messages are sent here; Unity also sends OnTriggerStay2D,
            // OnTriggerExit2D, OnCollisionStay2D and OnCollisionExit2D.
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (!Active(a) || !Active(b)) continue;
                Enter(a, b);
                Enter(b, a);
            }
        }

        static int Depth(Transform t) => t.parent == null ? 0 : 1 + Depth(t.parent);

        static bool Active(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        /// <summary>Sent to the scripts on the collider's object and on its body's object.</summary>
        static void Enter(Collider2D self, Collider2D other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            object arg = trigger ? other : new Collision2D { gameObject = (other.attachedRigidbody?.gameObject ?? other.gameObject) };
            var targets = new List<GameObject> { self.gameObject };
            GameObject bodyObject = self.attachedRigidbody?.gameObject;
            if (bodyObject != null && bodyObject != self.gameObject) targets.Add(bodyObject);
            foreach (GameObject target in targets)
                foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                    Engine.Send(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", arg);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>What builds each scene, registered by the host.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;

        /// <summary>At the end of the frame the scene's objects go and the named scene is built.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null).ToList())
                Object.Destroy(o);
            scenes[name]();
        }
    }
}
