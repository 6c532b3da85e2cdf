// Stand-in for the Unity engine: the host's side. It holds the scene, runs frames (lifecycle
// callbacks, fixed steps, coroutines, timed destroys, scene unloads), copies objects for
// Instantiate and starts scripts as the engine's serializer leaves them. Rendering, physics
// simulation and sound output are not rebuilt: the host delivers contacts with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Holds every GameObject in one list and runs them. Frame advances time, runs as many
    /// FixedUpdate ticks as fit, then Update, due coroutines, timed destroys and a pending scene
    /// unload, in that order. Copy clones an object tree for Instantiate and then remaps references
    /// into the clone.
    /// </summary>
    public static class Engine
    {
        const double Epsilon = 1e-6;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double due;
            public int frame;
        }

        internal static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<GameObject, double> doomed = new Dictionary<GameObject, double>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<string> reported = new HashSet<string>();
        static double now, fixedTime;
        internal static int frame;
        internal static bool unloadScene;

        /// <summary>The live, active objects of the scene.</summary>
        public static IEnumerable<GameObject> SceneObjects => Scene().ToArray();

        /// <summary>An object outside the scene, with no callbacks, for Instantiate and Resources to
        /// copy. Parent its children to it before adding their components.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.prefab = true;
            return prefab;
        }

        /// <summary>Empties the scene and the engine's state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            all.Clear();
            routines.Clear();
            doomed.Clear();
            reported.Clear();
            now = fixedTime = 0;
            frame = 0;
            unloadScene = false;
            Input.Reset();
            PlayerPrefs.Reset();
            SceneManager.requestedScene = null;
            Application.quitRequested = false;
            Resources.registered.Clear();
            Physics2D.ignored.Clear();
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            frame++;
            now += deltaTime;
            while (fixedTime + Time.fixedDeltaTime <= now + Epsilon)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Tick("FixedUpdate");
            }
            Time.deltaTime = deltaTime;
            Tick("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.frame < frame && routine.due <= now + Epsilon)
                {
                    Step(routine);
                }
            }
            foreach (KeyValuePair<GameObject, double> entry in doomed.ToArray())
            {
                if (entry.Value <= now + Epsilon)
                {
                    Kill(entry.Key);
                }
            }
            if (unloadScene)
            {
                unloadScene = false;
                foreach (GameObject g in all.Where(g => !g.inPrefab).ToArray())
                {
                    Kill(g);
                }
            }
        }

        internal static IEnumerable<GameObject> Scene() => all.Where(g => g.activeInHierarchy && !g.inPrefab);

        static bool Alive(MonoBehaviour script) => !script.destroyed && script.gameObject.activeInHierarchy && !script.gameObject.inPrefab;

        static void Tick(string callback)
        {
            foreach (MonoBehaviour script in Scene().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (!Alive(script))
                {
                    continue;
                }
                if (!script.started)
                {
                    script.started = true;
                    Call(script, "Start", null);
                }
                Call(script, callback, null);
            }
        }

        /// <summary>Awake once and OnEnable on each activation, for the scripts of objects that are
        /// now active in the scene.</summary>
        internal static void Refresh(GameObject root)
        {
            foreach (GameObject g in root.Tree())
            {
                bool live = !g.destroyed && g.activeInHierarchy && !g.inPrefab;
                foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!live)
                    {
                        script.enabledNow = false;
                        continue;
                    }
                    if (!script.awake)
                    {
                        script.awake = true;
                        Call(script, "Awake", null);
                    }
                    if (!script.enabledNow)
                    {
                        script.enabledNow = true;
                        Call(script, "OnEnable", null);
                    }
                }
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, Fields);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        /// <summary>An exception in a callback is printed (once for each place and message) and
        /// the frame goes on. A callback that returns IEnumerator runs as a coroutine.</summary>
        static void Call(MonoBehaviour script, string name, object value)
        {
            MethodInfo method = Method(script.GetType(), name);
            try
            {
                if (method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator steps)
                {
                    StartCoroutine(script, steps);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(script, name, e.InnerException);
            }
        }

        /// <summary>
        /// Prints a given type, place and message only once per run, unlike Unity, which logs an
        /// exception each time it is thrown.
        /// </summary>
        static void Report(MonoBehaviour script, string place, Exception e)
        {
            string line = $"{e.GetType().Name} in {script.GetType().Name}.{place}: {e.Message}";
            if (reported.Add(line))
            {
                Console.Error.WriteLine(line);
            }
        }

        internal static void Send(GameObject target, string name, object value)
        {
            if (!target.destroyed && target.activeInHierarchy)
            {
                foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToArray())
                {
                    Call(script, name, value);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>null resumes on the next frame, WaitForSeconds after that much game time and
        /// never in the same frame.</summary>
        static void Step(Routine routine)
        {
            bool more = false;
            if (Alive(routine.owner))
            {
                try
                {
                    more = routine.steps.MoveNext();
                }
                catch (Exception e)
                {
                    Report(routine.owner, "coroutine", e);
                }
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.due = now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void Destroy(GameObject target, float delay)
        {
            if (target is null)
            {
                return;
            }
            double due = now + delay;
            doomed[target] = doomed.TryGetValue(target, out double earlier) ? Math.Min(earlier, due) : due;
        }

        static void Kill(GameObject target)
        {
            foreach (GameObject g in target.Tree().ToArray())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                doomed.Remove(g);
                all.Remove(g);
            }
            target.transform.parentTransform?.children.Remove(target.transform);
            routines.RemoveAll(r => r.owner.destroyed);
        }

        /// <summary>The engine's serializer leaves public and [SerializeField] string, array and
        /// List fields empty rather than null.</summary>
        internal static void Serialize(MonoBehaviour script)
        {
            for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField))) || field.GetValue(script) != null)
                    {
                        continue;
                    }
                    Type type = field.FieldType;
                    if (type == typeof(string))
                    {
                        field.SetValue(script, "");
                    }
                    else if (type.IsArray)
                    {
                        field.SetValue(script, Array.CreateInstance(type.GetElementType(), 0));
                    }
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        field.SetValue(script, Activator.CreateInstance(type));
                    }
                }
            }
        }

        /// <summary>
        /// Copies every instance field, private ones without [SerializeField] and dictionaries
        /// included, unlike Unity's Instantiate, which copies only serialized fields and leaves the
        /// rest at their initial values.
        /// </summary>
        internal static T Copy<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(source, copies);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (KeyValuePair<object, object> pair in copies.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo field in t.GetFields(Fields))
                        {
                            field.SetValue(pair.Value, Remap(field.GetValue(from), copies));
                        }
                    }
                }
            }
            Refresh(copy);
            return (T)copies[original];
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component twin = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(twin);
                copies[component] = twin;
            }
            foreach (Transform child in source.transform.children)
            {
                Transform twin = Clone(child.gameObject, copies).transform;
                twin.parentTransform = copy.transform;
                copy.transform.children.Add(twin);
            }
            return copy;
        }

        /// <summary>References into the copied object point into the copy; lists, arrays and
        /// dictionaries are copied rather than shared.</summary>
        static object Remap(object value, Dictionary<object, object> copies)
        {
            if (value is null)
            {
                return null;
            }
            if (copies.TryGetValue(value, out object copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(Remap(array.GetValue(i), copies), i);
                }
                return result;
            }
            if (value is IList list)
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(Remap(item, copies));
                }
                return result;
            }
            return value is IDictionary ? Activator.CreateInstance(value.GetType(), value) : value;
        }
    }
}
