// Stand-in for the part of the Unity player that drives a game: the host program registers its scenes,
// loads the first one and runs the frames. Not a Unity type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The game time that LoadSceneAsync takes, so that a loading screen shows.</summary>
        public const float LoadingTime = 1f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool building;
        internal static int frame;
        static bool loaded;

        public static void Register(int buildIndex, Action build) { scenes[buildIndex] = build; }

        public static void Start(int buildIndex) { Load(buildIndex); }

        public static void ReleaseKey(KeyCode key) { Input.released.Add(key); }

        /// <summary>Starts new behaviours, runs Update, advances coroutines, then finishes due scene loads.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            frame++;
            var live = Live().ToList();
            foreach (var behaviour in live.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in live.Where(b => b.gameObject.activeInHierarchy)) behaviour.Send("Update");
            foreach (var coroutine in coroutines.ToList().Where(c => c.frame != frame && !c.done && coroutines.Contains(c))) coroutine.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var operation in loads) operation.left -= seconds;
            foreach (var operation in loads.Where(o => o.left <= 1e-4f).ToList())
            {
                loads.Remove(operation);
                Load(operation.scene);
                operation.isDone = true;
            }
            Input.released.Clear();
        }

        /// <summary>Destroys every object and forgets the scenes, so that the next Start is a new launch.</summary>
        public static void Reset()
        {
            foreach (var gameObject in objects.ToList()) Destroy(gameObject);
            coroutines.Clear();
            loads.Clear();
            scenes.Clear();
            Input.released.Clear();
            DarkTonic.MasterAudio.MasterAudio.Clear();
            loaded = false;
        }

        static void Load(int buildIndex)
        {
            var first = !loaded;
            loaded = true;
            if (first) RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
            foreach (var gameObject in objects.Where(o => !o.keep).ToList()) Destroy(gameObject);
            var kept = objects.Count;
            building = true;
            scenes[buildIndex]();
            building = false;
            foreach (var behaviour in objects.Skip(kept).Where(o => o.activeSelf).SelectMany(o => o.behaviours)) behaviour.Enable();
            foreach (var behaviour in Live().ToList()) behaviour.Send("OnLevelWasLoaded", buildIndex);
            if (first) RunInitializers(RuntimeInitializeLoadType.AfterSceneLoad);
        }

        static IEnumerable<MonoBehaviour> Live() { return objects.Where(o => o.activeSelf).SelectMany(o => o.behaviours).Where(b => b.awake); }

        static void Destroy(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.behaviours.Where(b => b.awake))
            {
                if (gameObject.activeSelf) behaviour.Disable();
                behaviour.Send("OnDestroy");
            }
            objects.Remove(gameObject);
        }

        /// <summary>Runs the hooks of the assemblies that the registered scenes come from and that use this engine.</summary>
        static void RunInitializers(RuntimeInitializeLoadType loadType)
        {
            var engine = typeof(Host).Assembly.GetName().Name;
            var assemblies = scenes.Values.Select(s => s.Method.Module.Assembly).Distinct()
                .SelectMany(a => a.GetReferencedAssemblies().Select(Assembly.Load).Append(a)).Distinct()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == engine));
            var methods = assemblies.SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic));
            foreach (var method in methods.Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == loadType).ToList())
                method.Invoke(null, null);
        }

        /// <summary>The fields that Unity serializes: public or [SerializeField], on the type and its bases.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsPublic && !field.IsNotSerialized || field.IsDefined(typeof(SerializeField)))
                        yield return field;
        }
    }
}
