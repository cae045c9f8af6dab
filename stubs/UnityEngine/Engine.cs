// Stand-in for the Unity 3 engine (not the real engine): the scene, the frame loop and the host's
// hooks. The host (example/, the player) builds scenes, feeds touches and reads what was drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The engine's side of the host: scene loading, frames, object lifetime.</summary>
    public static class Engine
    {
        /// <summary>Seconds per frame; one FixedUpdate, Update, LateUpdate and OnGUI each.</summary>
        public const float FrameTime = 0.02f;

        /// <summary>Builds the objects of the named scene, as a scene file would hold them.</summary>
        public static Action<string> BuildScene;

        /// <summary>Receives the lines the engine prints: "scene: ", "log: ", "error: ", "quit".</summary>
        public static Action<string> Output = Console.WriteLine;

        public static bool QuitRequested { get; internal set; }
        public static float RealTime { get; private set; }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<string, List<GameObject>> tagged = new Dictionary<string, List<GameObject>>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static bool building;
        internal static string pendingLevel;

        /// <summary>A fresh start: clock at zero, normal speed, no quit, nothing typed.</summary>
        public static void Reset()
        {
            Time.time = 0;
            Time.timeScale = 1;
            RealTime = 0;
            QuitRequested = false;
            GUI.typed = null;
        }

        /// <summary>What the GUI drew in the last frame.</summary>
        public static List<GUIRecord> Drawn { get { return GUI.lastFrame; } }

        public static Rect ScreenRect(GUIElement element) { return element.ScreenRect; }

        /// <summary>Text for the focused text field; Typing stays true until a field takes it.</summary>
        public static void Type(string text) { GUI.typed = text; }
        public static bool Typing { get { return GUI.typed != null; } }
        public static void PressReturn() { GUI.returnPressed = true; }

        /// <summary>Replaces the scene with the named one: drops every object, builds, then wakes.</summary>
        public static void Load(string level)
        {
            pendingLevel = null;
            foreach (GameObject go in scene.ToArray()) Drop(go);
            scene.Clear();
            tagged.Clear();
            doomed.Clear();
            routines.Clear();
            Application.loadedLevelName = level;
            building = true;
            try { BuildScene(level); }
            finally { building = false; }
            Output("scene: " + level);
            foreach (GameObject go in scene.ToArray()) if (go.activeSelf) Wake(go);
        }

        /// <summary>Takes an object and its children out of the running scene, as a prefab.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            if (go.registered)
            {
                Untag(go);
                scene.Remove(go);
                go.registered = false;
            }
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        /// <summary>Runs one frame with the given touches.</summary>
        public static void Frame(params Touch[] touches)
        {
            if (pendingLevel != null) Load(pendingLevel);
            Input.touches = touches;
            GUI.BeginFrame(touches);
            // Every frame advances scaled time by exactly FrameTime (0.02 s at timeScale 1, 0.01 s
            // at 0.5) and real time by 0.02 s, unlike Unity, where deltaTime follows the measured
            // length of each frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            RealTime += FrameTime;
            List<GameObject> objects = new List<GameObject>(scene);
            Run(objects, "FixedUpdate");
            Physics.Step(objects);
            Run(objects, "Update");
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in routines.ToArray())
                if (!routine.Key || !Step(routine.Key, routine.Value)) routines.Remove(routine);
            Run(objects, "LateUpdate");
            Run(objects, "OnGUI");
            GUI.EndFrame();
            foreach (KeyValuePair<Object, float> entry in doomed.ToArray())
                if (entry.Value <= Time.time)
                {
                    doomed.Remove(entry);
                    DestroyNow(entry.Key);
                }
            if (pendingLevel != null) Load(pendingLevel);
        }

        static void Run(List<GameObject> objects, string message)
        {
            foreach (GameObject go in objects)
                foreach (Component c in go.components.ToArray())
                {
                    if (!IsLive(go)) break;
                    if (!(c is MonoBehaviour script) || !script.enabled || !script.awoken || script.destroyed) continue;
                    if (!script.started)
                    {
                        script.started = true;
                        script.Call("Start");
                        if (!IsLive(go) || !script.enabled) continue;
                    }
                    if (message == "OnGUI") GUI.BeginCall();
                    script.Call(message);
                }
        }

        internal static bool IsLive(GameObject go) { return go.registered && go.activeSelf && !go.destroyed; }

        internal static IEnumerable<GameObject> Live()
        {
            foreach (GameObject go in scene.ToArray()) if (IsLive(go)) yield return go;
        }

        /// <summary>Every object of the running scene, active or not.</summary>
        public static IEnumerable<GameObject> Objects { get { return scene.ToArray(); } }

        internal static void Register(GameObject go)
        {
            if (go.isPrefab || go.registered) return;
            go.registered = true;
            scene.Add(go);
            Tag(go);
        }

        internal static void Tag(GameObject go)
        {
            if (!go.registered) return;
            if (!tagged.TryGetValue(go.tag, out List<GameObject> list)) tagged[go.tag] = list = new List<GameObject>();
            list.Add(go);
        }

        internal static void Untag(GameObject go)
        {
            if (go.registered && tagged.TryGetValue(go.tag, out List<GameObject> list)) list.Remove(go);
        }

        internal static List<GameObject> WithTag(string tag)
        {
            var found = new List<GameObject>();
            if (tagged.TryGetValue(tag, out List<GameObject> list))
                foreach (GameObject go in list) if (IsLive(go)) found.Add(go);
            return found;
        }

        /// <summary>Awake (first time only) and OnEnable for each script, in the order added.</summary>
        internal static void Wake(GameObject go)
        {
            if (building || !go.registered || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeSelf) return;
                if (!(c is MonoBehaviour script) || script.destroyed) continue;
                if (!script.awoken)
                {
                    script.awoken = true;
                    script.Call("Awake");
                }
                if (script.enabled && go.activeSelf) script.Call("OnEnable");
            }
        }

        internal static void ScheduleDestroy(Object obj, float when) { doomed.Add(new KeyValuePair<Object, float>(obj, when)); }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) Drop(go);
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Drop(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) Drop(child.gameObject);
            Untag(go);
            scene.Remove(go);
            go.registered = false;
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            Transform parent = go.transform.parentTransform;
            if (parent != null) parent.children.Remove(go.transform);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (Step(owner, routine)) routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
        }

        /// <summary>
        /// Only MoveNext is called and the yielded value is never read, so a coroutine resumes once
        /// per frame after Update whatever it yields; Unity, by contrast, honours WaitForSeconds
        /// and other yield instructions.
        /// </summary>
        static bool Step(MonoBehaviour owner, IEnumerator routine)
        {
            try { return routine.MoveNext(); }
            catch (Exception ex)
            {
                ReportError(owner.GetType().Name + " coroutine", ex);
                return false;
            }
        }

        internal static void ReportError(string where, Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            string at = ex.StackTrace == null ? string.Empty : ex.StackTrace.Split('\n')[0].Trim();
            Output("error: " + where + ": " + ex.GetType().Name + ": " + ex.Message + " " + at);
        }

        /// <summary>Instantiate: copies the hierarchy with its components, remapping references into the copy.</summary>
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component component) CopyFields(component, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            RegisterTree(copy);
            WakeTree(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, false);
            go.layer = source.layer;
            go.activeSelf = source.activeSelf;
            go.tag = source.tag;
            map[source] = go;
            foreach (Component c in source.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields of game scripts are copied only when public; private ones stay at
                    // their constructor values even where Unity would serialize them. Readonly,
                    // NonSerialized and delegate fields are skipped too.
                    bool serialized = field.IsPublic || type.Assembly == typeof(Engine).Assembly;
                    if (!serialized || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object && map.TryGetValue(value, out object mapped)) return mapped;
            if (value is System.Array array)
            {
                var copy = (System.Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // Anything other than a scene Object or an array, such as a List, is returned as is,
            // so the copy shares it with the original, unlike Unity, which gives a clone its own
            // serialized copy of a List field.
            return value;
        }

        static void RegisterTree(GameObject go)
        {
            Register(go);
            foreach (Transform child in go.transform.children) RegisterTree(child.gameObject);
        }

        static void WakeTree(GameObject go)
        {
            if (go.activeSelf) Wake(go);
            foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum SystemLanguage { English, German, Unknown }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(string name) { Engine.pendingLevel = name; }

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Output("quit");
        }

        /// <summary>From the user's interface language, as the engine reads it from the system.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only English and German are recognised; any other system language, French for
                // one, gives Unknown here, where Unity would name it. The invariant culture, whose
                // code is "iv", counts as English.
                switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en":
                    case "iv": return SystemLanguage.English;
                    case "de": return SystemLanguage.German;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    public enum SleepTimeout { NeverSleep = -1 }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1024 by 768 here, unlike Unity, where these report the actual screen size.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
        public static SleepTimeout sleepTimeout;
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output("log: " + message); }
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static int GetQualityLevel() { return level; }
        /// <summary>
        /// The argument is ignored: the level starts at 3 and each call lowers it by one until 0,
        /// whatever the project's quality settings hold.
        /// </summary>
        public static void DecreaseLevel(bool applyExpensiveChanges) { if (level > 0) level--; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Resources/NAME.txt beside the game as a TextAsset; any other name is one of the game's fonts.</summary>
        public static Object Load(string path)
        {
            string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (System.IO.File.Exists(file)) return new TextAsset { name = path, text = System.IO.File.ReadAllText(file) };
            // A path with no text file gives a new Font named after it, never null, unlike Unity,
            // where Resources.Load returns null when nothing is found.
            return new Font { name = path };
        }

        public static Object Load(string path, Type type)
        {
            Object found = Load(path);
            return type.IsInstanceOfType(found) ? found : null;
        }
    }

    /// <summary>Kept in memory, and in a file when the host names one (as the engine keeps them on disk).</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (!System.IO.File.Exists(path)) return;
            foreach (string line in System.IO.File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length < 3) continue;
                string text = Uri.UnescapeDataString(parts[2]);
                values[Uri.UnescapeDataString(parts[1])] = parts[0] == "i" ? int.Parse(text) : parts[0] == "f" ? (object)float.Parse(text, System.Globalization.CultureInfo.InvariantCulture) : text;
            }
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            if (file == null) return;
            var lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : pair.Value.ToString();
                lines.Add(kind + "\t" + Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(text));
            }
            System.IO.File.WriteAllLines(file, lines);
        }

        static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            values.Clear();
            if (file != null && System.IO.File.Exists(file)) System.IO.File.Delete(file);
        }
    }

    /// <summary>The licence server's stand-in: every request is refused.</summary>
    public class WWW
    {
        public WWW(string url) { }
        public bool isDone { get { return true; } }
        public string text { get { return string.Empty; } }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}
