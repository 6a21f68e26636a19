// Stand-in for the Unity engine's player loop. Not a Unity type: the host program drives it. It keeps
// the scene's objects, sends the messages that Unity sends by name (Awake, OnEnable, Start, Update,
// OnDisable, OnDestroy, OnTriggerEnter2D, OnMouseDown, OnGUI), runs Invoke, coroutines and animation
// events on scaled time, swaps scenes, copies objects for Instantiate and prints what the game reports.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances Time by this fixed step of 1/30 s. Unity's deltaTime instead
        /// follows the real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Where the printed lines go (standard output unless a test sets its own).</summary>
        public static TextWriter Output = Console.Out;

        /// <summary>Exceptions thrown by the game's code; Unity logs them and goes on, and so does this.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static bool QuitRequested;
        public static string ActiveSceneName = "";
        public static int FrameCount;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, string> s_sceneNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static string s_pendingScene;
        internal static AsyncOperation pendingAsync;
        private static bool s_building;
        private static readonly List<Object> s_destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<MonoBehaviour, string>> s_invokeNames = new List<KeyValuePair<MonoBehaviour, string>>();
        private static readonly List<float> s_invokeTimes = new List<float>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly HashSet<Tuple<Collider2D, Collider2D>> s_touching = new HashSet<Tuple<Collider2D, Collider2D>>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static readonly List<KeyValuePair<float, Action>> s_realTimers = new List<KeyValuePair<float, Action>>();

        public static void Print(string line) { Output.WriteLine(line); }

        public static void RegisterScene(string name, Action builder)
        {
            s_scenes[name] = builder;
            s_sceneNames[name] = name;
        }

        /// <summary>Empties the world: every object, pending call, scene and scene request; time starts again.</summary>
        public static void Reset()
        {
            s_scenes.Clear();
            s_sceneNames.Clear();
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            s_destroyQueue.Clear();
            s_invokeNames.Clear();
            s_invokeTimes.Clear();
            s_coroutines.Clear();
            s_realTimers.Clear();
            s_touching.Clear();
            s_pendingScene = null;
            pendingAsync = null;
            Errors.Clear();
            QuitRequested = false;
            ActiveSceneName = "";
            FrameCount = 0;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
        }

        /// <summary>Takes an object (and its children) out of the scene, as a prefab that Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            return go;
        }

        public static void LoadFirstScene(string name) { Swap(name); }

        internal static void RequestScene(string name) { s_pendingScene = name; }

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Wait(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FrameTime - 0.001f);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static IEnumerable<GameObject> Objects { get { return objects.Where(InScene).ToArray(); } }

        internal static bool InScene(GameObject go) { return !go.destroyed && !go.transform.root.gameObject.isPrefab; }

        // ---------------------------------------------------------------- frame

        public static void Frame()
        {
            // Each frame here sends only Start, Update and OnGUI to behaviours. Unity also sends
            // FixedUpdate and LateUpdate, and this loop never calls them.
            FrameCount++;
            Time.Advance(FrameTime);
            Input.BeginFrame();

            if (pendingAsync != null && pendingAsync.allowSceneActivation)
            {
                string n = pendingAsync.sceneName;
                pendingAsync.isDone = true;
                pendingAsync = null;
                s_pendingScene = null;
                Swap(n);
            }
            else if (s_pendingScene != null)
            {
                string n = s_pendingScene;
                s_pendingScene = null;
                Swap(n);
            }

            // Trigger messages go out once per frame, before Start and Update. Unity raises them
            // in its physics steps, which can run zero or several times in one frame.
            Physics2D.SendTriggers(s_touching);

            foreach (Behaviour b in Behaviours())
            {
                if (b.started || !b.awoken || !b.isActiveAndEnabled) continue;
                b.started = true;
                if (b is MonoBehaviour) Send(b, "Start");
                else if (b is Animator) ((Animator)b).StartClip();
            }

            if (Input.GetMouseButtonDown(0)) SendMouseDown();

            foreach (Behaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled && b is MonoBehaviour) Send(b, "Update");

            RunInvokes();
            RunCoroutines();
            foreach (KeyValuePair<float, Action> t in s_realTimers.Where(t => t.Key <= Time.realtimeSinceStartup).ToArray())
            {
                s_realTimers.Remove(t);
                try { t.Value(); }
                catch (Exception e) { Report(e); }
            }
            foreach (Behaviour b in Behaviours())
                if (b is Animator && b.isActiveAndEnabled) ((Animator)b).RunEvents();
            // OnGUI is sent once per behaviour per frame here. Unity calls it at least twice each
            // frame, for a layout event and a repaint event, and again for each input event.
            foreach (Behaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled && b is MonoBehaviour) Send(b, "OnGUI");

            foreach (Object o in s_destroyQueue.ToArray()) DestroyNow(o);
            s_destroyQueue.Clear();
            Input.EndFrame();
        }

        private static List<Behaviour> Behaviours()
        {
            List<Behaviour> lista = new List<Behaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!InScene(go)) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour && !c.destroyed) lista.Add((Behaviour)c);
            }
            return lista;
        }

        private static void SendMouseDown()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            List<Component> tocados = new List<Component>();
            if (cam.orthographic)
                tocados.AddRange(Physics2D.OverlapPointAll(cam.ScreenToWorldPoint(Input.mousePosition), Physics2D.DefaultRaycastLayers));
            else
                tocados.AddRange(Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition), 1000f, Physics.DefaultRaycastLayers).Select(h => (Component)h.collider));
            foreach (Component c in tocados)
                foreach (Component m in c.gameObject.components.ToArray())
                    if (m is MonoBehaviour && ((MonoBehaviour)m).isActiveAndEnabled) Send(m, "OnMouseDown");
        }

        // ---------------------------------------------------------------- scenes

        private static void Swap(string name)
        {
            Action builder;
            if (!s_scenes.TryGetValue(name, out builder))
            {
                Print("[error] Scene '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            s_touching.Clear();
            ActiveSceneName = s_sceneNames[name];
            Time.timeSinceLevelLoad = 0;
            Print("[escena] " + ActiveSceneName);

            int desde = objects.Count;
            s_building = true;
            try { builder(); }
            finally { s_building = false; }
            foreach (GameObject go in objects.Skip(desde).ToArray())
                if (InScene(go) && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) Wake(c);

            SceneManager.RaiseSceneLoaded(new Scene { name = ActiveSceneName });
        }

        // ---------------------------------------------------------------- life cycle

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObjectField = go;
            FillSerializedFields(c);
            go.components.Add(c);
            if (!s_building && InScene(go) && go.activeInHierarchy) Wake(c);
        }

        // Unity gives every serialized array and list of a new component an empty value, never null.
        private static void FillSerializedFields(Component c)
        {
            if (c.GetType().Assembly == typeof(Engine).Assembly) return;
            // Only public fields are filled here. Unity also serializes private fields marked with
            // SerializeField.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.IsInitOnly || f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        private static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour) Send(c, "Awake");
            if (c is Behaviour && ((Behaviour)c).isActiveAndEnabled) Send(c, "OnEnable");
        }

        internal static List<Behaviour> ActiveBehaviours(GameObject go)
        {
            return go.GetComponentsInChildren<Behaviour>().Where(b => b.awoken && b.isActiveAndEnabled).ToList();
        }

        internal static void ActivationChanged(GameObject go, List<Behaviour> antes)
        {
            if (s_building || !InScene(go)) return;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.transform.GetComponentsInChildren<Component>())
                {
                    if (!c.awoken) Wake(c);
                    else if (c is Behaviour && ((Behaviour)c).enabledField && !antes.Contains((Behaviour)c)) Send(c, "OnEnable");
                }
            }
            else
            {
                foreach (Behaviour b in antes) Send(b, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (s_building || !b.awoken || b.gameObjectField == null || !InScene(b.gameObjectField) || !b.gameObjectField.activeInHierarchy) return;
            Send(b, b.enabledField ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null || s_destroyQueue.Contains(obj)) return;
            s_destroyQueue.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform hijo in go.transform.children.ToArray()) DestroyNow(hijo.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                DestroyComponent(c);
                c.gameObjectField.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour && c.awoken && ((Behaviour)c).isActiveAndEnabled) Send(c, "OnDisable");
            if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy");
            c.destroyed = true;
        }

        // ---------------------------------------------------------------- messages

        internal static MethodInfo FindMethod(Type t, string name, int parametros)
        {
            string clave = t.FullName + ":" + name + ":" + parametros;
            MethodInfo m;
            if (s_methods.TryGetValue(clave, out m)) return m;
            for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
            {
                m = k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                     .FirstOrDefault(x => x.Name == name && (parametros < 0 || x.GetParameters().Length == parametros));
                if (m != null) break;
            }
            s_methods[clave] = m;
            return m;
        }

        internal static bool Send(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), message, args.Length);
            if (m == null) return false;
            Call(c, m, args);
            return true;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            return null;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            string donde = (e.StackTrace ?? "").Split('\n').FirstOrDefault(l => l.Contains(" in ") || l.Contains(" at ")) ?? "";
            Print("[error] " + e.GetType().Name + ": " + e.Message + " " + donde.Trim());
        }

        /// <summary>Calls back after the given seconds of real time, whatever Time.timeScale is (for the plug-in stand-ins).</summary>
        public static void AfterRealTime(float seconds, Action action)
        {
            s_realTimers.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + seconds, action));
        }

        // ---------------------------------------------------------------- Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            s_invokeNames.Add(new KeyValuePair<MonoBehaviour, string>(owner, method));
            s_invokeTimes.Add(Time.time + time);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            for (int i = s_invokeNames.Count - 1; i >= 0; i--)
                if (ReferenceEquals(s_invokeNames[i].Key, owner) && (method == null || s_invokeNames[i].Value == method))
                {
                    s_invokeNames.RemoveAt(i);
                    s_invokeTimes.RemoveAt(i);
                }
        }

        private static void RunInvokes()
        {
            float ahora = Time.time;
            while (true)
            {
                int elegido = -1;
                for (int i = 0; i < s_invokeTimes.Count; i++)
                    if (s_invokeTimes[i] <= ahora && (elegido < 0 || s_invokeTimes[i] < s_invokeTimes[elegido])) elegido = i;
                if (elegido < 0) return;
                MonoBehaviour owner = s_invokeNames[elegido].Key;
                string nombre = s_invokeNames[elegido].Value;
                s_invokeNames.RemoveAt(elegido);
                s_invokeTimes.RemoveAt(elegido);
                if (!owner) continue;
                MethodInfo m = FindMethod(owner.GetType(), nombre, 0);
                if (m == null) Print("[log] Trying to Invoke method: " + owner.GetType().Name + "." + nombre + " couldn't be called.");
                else Call(owner, m, new object[0]);
            }
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine AddCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines)
                if (ReferenceEquals(c.owner, owner)) c.done = true;
        }

        private static void Step(Coroutine c)
        {
            bool sigue;
            try { sigue = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); sigue = false; }
            if (!sigue) { c.done = true; return; }
            // Only WaitForSeconds is waited on here. Any other yielded value, such as
            // WaitForEndOfFrame, a nested coroutine or WaitUntil, resumes on the next frame, while
            // Unity waits as each of these defines.
            WaitForSeconds w = c.routine.Current as WaitForSeconds;
            c.waitUntil = w != null ? Time.time + w.seconds : Time.time;
            c.lastFrame = FrameCount;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.lastFrame == FrameCount || Time.time < c.waitUntil) continue;
                Step(c);
            }
            s_coroutines.RemoveAll(c => c.done);
        }

        // ---------------------------------------------------------------- animation events

        internal static void SendAnimationEvent(GameObject go, string function, object parameter)
        {
            bool recibido = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), function, parameter != null ? 1 : 0) ?? FindMethod(c.GetType(), function, -1);
                if (m == null) continue;
                recibido = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = new object[ps.Length];
                if (ps.Length == 1)
                    args[0] = parameter != null ? Convert.ChangeType(parameter, ps[0].ParameterType) : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
                Call(c, m, args);
            }
            if (!recibido) Print("[log] AnimationEvent '" + function + "' on '" + go.name + "' has no receiver!");
        }

        // ---------------------------------------------------------------- queries

        internal static GameObject Find(string name)
        {
            // This compares the whole name only. Unity's GameObject.Find also accepts a hierarchy
            // path, with parent and child names joined by '/'.
            foreach (GameObject go in objects.ToArray())
                if (go.name == name && InScene(go) && go.activeInHierarchy) return go;
            return null;
        }

        internal static GameObject[] FindWithTag(string tag)
        {
            // A tag that no object uses gives an empty array here. Unity throws for a tag that is
            // not defined in its tag list.
            return objects.Where(go => go.tag == tag && InScene(go) && go.activeInHierarchy).ToArray();
        }

        internal static IEnumerable<T> SceneComponents<T>() where T : Component
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!InScene(go) || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is T && !c.destroyed) yield return (T)c;
            }
        }

        // ---------------------------------------------------------------- Instantiate

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> copias = new List<KeyValuePair<Component, Component>>();
            GameObject copia = CopyTree(src, map, copias);
            copia.name = src.name + "(Clone)";
            if (parent != null)
                copia.transform.SetParentLocal(parent);
            else
            {
                copia.transform.localPosition = src.transform.position;
                copia.transform.localScale = src.transform.lossyScale;
            }
            foreach (KeyValuePair<Component, Component> par in copias)
                if (par.Value.GetType().Assembly != typeof(Engine).Assembly) CopyFields(par.Key, par.Value, map);
            if (!s_building && InScene(copia) && copia.activeInHierarchy)
                foreach (Component c in copia.GetComponentsInChildren<Component>()) Wake(c);
            return original is GameObject ? copia as T : map[original] as T;
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> copias)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfField = src.activeSelfField;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            go.transform.localScale = src.transform.localScale;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nuevo;
                if (c.GetType().Assembly == typeof(Engine).Assembly)
                {
                    nuevo = (Component)c.CloneRaw();
                    nuevo.AfterClone();
                }
                else
                {
                    nuevo = (Component)Activator.CreateInstance(c.GetType(), true);
                    if (c is Behaviour) ((Behaviour)nuevo).enabledField = ((Behaviour)c).enabledField;
                }
                nuevo.gameObjectField = go;
                go.components.Add(nuevo);
                map[c] = nuevo;
                copias.Add(new KeyValuePair<Component, Component>(c, nuevo));
            }
            foreach (Transform hijo in src.transform.children.ToArray())
            {
                if (hijo.destroyed) continue;
                CopyTree(hijo.gameObject, map, copias).transform.SetParentLocal(go.transform);
            }
            return go;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            // Only public fields are copied into the clone, so private fields marked with
            // SerializeField keep their constructor values. Unity's Instantiate copies those
            // fields too.
            foreach (FieldInfo f in src.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.IsInitOnly || f.IsNotSerialized || f.DeclaringType.Assembly == typeof(Engine).Assembly) continue;
                object valor;
                if (TryCopy(f.GetValue(src), f.FieldType, map, out valor)) f.SetValue(dst, valor);
            }
        }

        // Copies a serialized value as Unity does, pointing references inside the copied tree at the copy.
        private static bool TryCopy(object v, Type tipo, Dictionary<Object, Object> map, out object copia)
        {
            copia = v;
            if (v == null) return true;
            Object o = v as Object;
            if (o != null)
            {
                Object m;
                if (map.TryGetValue(o, out m)) copia = m;
                return true;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return true;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array b = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    TryCopy(a.GetValue(i), t.GetElementType(), map, out e);
                    b.SetValue(e, i);
                }
                copia = b;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList lista = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v)
                {
                    object e;
                    TryCopy(x, t.GetGenericArguments()[0], map, out e);
                    lista.Add(e);
                }
                copia = lista;
                return true;
            }
            if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System.Collections.Generic")
            {
                object nuevo = t.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    object e;
                    if (TryCopy(f.GetValue(v), f.FieldType, map, out e)) f.SetValue(nuevo, e);
                }
                copia = nuevo;
                return true;
            }
            return t.IsValueType;
        }
    }
}
