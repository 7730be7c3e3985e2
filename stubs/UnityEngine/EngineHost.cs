// Not part of Unity: the host program's handle on this engine stand-in (world reset, scenes, resources, prefabs, frames, input), and the player loop that Unity runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, int frame)> pendingLoads = new List<(string, LoadSceneMode, AsyncOperation, int)>();
        internal static readonly List<(string path, Object asset)> resources = new List<(string, Object)>();
        internal static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
        internal static int holdDepth;
        static float fixedAccumulator;

        // A fresh world: no objects, scenes or resources, time 0, no input, PlayerPrefs read from prefsFile.
        public static void Reset(string prefsFile)
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); pendingLoads.Clear();
            resources.Clear(); pendingAwake.Clear(); SceneManager.registry.Clear(); SceneManager.loaded.Clear();
            holdDepth = 0;
            fixedAccumulator = 0;
            SceneManager.activeScene = new Scene(++SceneManager.nextHandle, "Untitled", -1);
            SceneManager.loaded.Add(SceneManager.activeScene);
            Time.time = Time.unscaledTime = Time.realtimeSinceStartup = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Input.Clear();
            PlayerPrefs.Bind(prefsFile);
        }

        // Scenes get build indexes in the order they are registered.
        public static void RegisterScene(string name, Action build) => SceneManager.registry.Add((name, build));
        public static void LoadScene(string name) => SceneManager.Load(name, LoadSceneMode.Single);

        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject g) MakePrefab(g);
            resources.Add((path, asset));
        }

        // The object and its children become an asset: no callbacks, not in any scene; Instantiate copies it.
        // Components added to a prefab object (or to children parented under it) get no callbacks either.
        public static GameObject MakePrefab(GameObject go)
        {
            go.SetScene(default, true);
            go.transform.SetParent(null, false);
            return go;
        }

        public static void Frame(float dt = 1 / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            // Time.deltaTime and Time.time take the full scaled dt with no cap, whereas Unity
            // limits a frame's deltaTime to Time.maximumDeltaTime. Here the 1/3 s limit applies
            // only to the fixed-step accumulator below.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            // realtimeSinceStartup moves on only by the dt passed to Frame, not by wall-clock time
            // as in Unity, so WaitForSecondsRealtime counts simulated frame time.
            Time.realtimeSinceStartup += dt;
            Input.NewFrame();
            foreach (var load in pendingLoads.Where(l => l.frame <= Time.frameCount).ToArray())
            {
                pendingLoads.Remove(load);
                SceneManager.Load(load.name, load.mode);
                if (load.op != null) load.op.isDone = true;
            }
            RunStarts();
            float frameDelta = Time.deltaTime;
            fixedAccumulator += Mathf.Min(frameDelta, 1 / 3f);
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Run("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            Run("Update");
            RunCoroutines(false);
            Run("LateUpdate");
            RunCoroutines(true);
            // Due Destroy requests are carried out last, after the end-of-frame coroutines have
            // run. Unity destroys before rendering, so its WaitForEndOfFrame coroutines no longer
            // see those objects.
            foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToArray())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b.awoken && b.enabled && !b.destroyed && b.gameObject.live)
                {
                    b.started = true;
                    b.Call("Start");
                }
        }

        static void Run(string method)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.live && b.Has(method)) b.Call(method);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.AtEndOfFrame == endOfFrame && c.Ready) c.Step();
        }

        // A new behaviour: Awake/OnEnable now if its object is active, or after the scene builder / Instantiate that holds them.
        internal static void Created(Behaviour b)
        {
            if (b.gameObject.isAsset) return;
            if (holdDepth > 0) pendingAwake.Add(b);
            else if (b.gameObject.live) Awaken(b);
        }

        static void Awaken(Behaviour b)
        {
            b.awoken = true;
            b.EngineAwake();
            if (b.enabled && !b.destroyed && b.gameObject.live) b.EngineEnable();
        }

        // Runs the held Awake/OnEnable calls, object by object in hierarchy order.
        internal static void FlushAwake()
        {
            if (holdDepth > 0 || pendingAwake.Count == 0) return;
            Behaviour[] pending = pendingAwake.ToArray();
            pendingAwake.Clear();
            var order = new Dictionary<GameObject, int>();
            foreach (GameObject root in pending.Select(b => b.gameObject.transform.root.gameObject).Distinct().OrderBy(objects.IndexOf))
                foreach (GameObject g in root.Walk(true)) order[g] = order.Count;
            foreach (Behaviour b in pending.OrderBy(b => order.TryGetValue(b.gameObject, out int i) ? i : int.MaxValue))
                if (!b.awoken && !b.destroyed && b.gameObject.live) Awaken(b);
        }

        // The object and its descendants whose own active flag is set: those that change with its activation.
        static IEnumerable<GameObject> Affected(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToArray())
                if (c.gameObject.activeField)
                    foreach (GameObject x in Affected(c.gameObject)) yield return x;
        }

        internal static void ActivationChanged(GameObject g, bool active, bool destroying = false)
        {
            foreach (GameObject x in Affected(g).ToArray())
                foreach (Behaviour b in x.components.OfType<Behaviour>().ToArray())
                {
                    if (b.destroyed || x.live != active && !destroying) continue;
                    if (!active)
                    {
                        if (b.awoken && b.enabled) b.EngineDisable();
                        (b as MonoBehaviour)?.StopAllCoroutines();
                    }
                    else if (b.awoken) { if (b.enabled) b.EngineEnable(); }
                    else if (holdDepth == 0) Awaken(b);
                    else if (!pendingAwake.Contains(b)) pendingAwake.Add(b);
                }
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.live) ActivationChanged(g, false, true);
                GameObject[] all = g.Walk(true).ToArray();
                foreach (Behaviour b in all.SelectMany(x => x.components).OfType<Behaviour>().ToArray())
                    if (b.awoken) b.EngineDestroy();
                g.transform.parent?.children.Remove(g.transform);
                foreach (GameObject x in all)
                {
                    foreach (Component c in x.components) { c.destroyed = true; if (c is MonoBehaviour m) behaviours.Remove(m); }
                    x.destroyed = true;
                    objects.Remove(x);
                }
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.awoken && b.enabled && c.gameObject.live) b.EngineDisable();
                    (b as MonoBehaviour)?.StopAllCoroutines();
                    if (b.awoken) b.EngineDestroy();
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour m) behaviours.Remove(m);
            }
            else o.destroyed = true;
        }

        public static void SetTouch(int fingerId, Vector2 screenPos) => Input.fingers[fingerId] = screenPos;
        public static void ReleaseTouch(int fingerId) => Input.fingers.Remove(fingerId);

        // The contact that Unity's physics would report: collision or trigger messages, to both sides.
        public static void SendCollision(GameObject a, GameObject b) { Contact(a, b); Contact(b, a); }
        static void Contact(GameObject self, GameObject other)
        {
            const SendMessageOptions opt = SendMessageOptions.DontRequireReceiver;
            Collider s3 = self.GetComponent<Collider>(), o3 = other.GetComponent<Collider>();
            // Messages go out whether or not either object has a Rigidbody, and with no colliders
            // at all the pair gets OnCollisionEnter. Unity reports contacts only between colliders
            // where at least one side has a Rigidbody.
            if (s3 && s3.isTrigger || o3 && o3.isTrigger) self.SendMessage("OnTriggerEnter", o3, opt);
            else self.SendMessage("OnCollisionEnter", new Collision(self, other), opt);
        }

        // Any object of that name in the loaded scenes, active or not.
        public static GameObject FindAny(string name) => objects.FirstOrDefault(g => !g.isAsset && g.name == name);
        public static IReadOnlyList<GameObject> AllObjects => objects.Where(g => !g.isAsset).ToList();
        public static IEnumerable<KeyValuePair<string, object>> Prefs => PlayerPrefs.All;
    }
}
