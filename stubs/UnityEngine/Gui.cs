// Stand-in for the Unity 3 engine (not the real engine): the immediate-mode GUI and the GUI
// elements. Touches become GUI clicks; what is drawn each frame is recorded for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleToFit }

    public enum TextAnchor { UpperLeft, UpperCenter, MiddleLeft, MiddleCenter, MiddleRight }

    public enum EventType { KeyUp, Repaint }

    public enum KeyCode { None, Return }

    public class Event
    {
        public EventType type = EventType.Repaint;
        public KeyCode keyCode;
        public static Event current { get; internal set; } = new Event();
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState focused = new GUIStyleState();
        public Font font;
        public TextAnchor alignment;
    }

    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
        public GUIStyle textField = new GUIStyle();
    }

    /// <summary>One thing the GUI drew: its kind, caption or texture name, and rect (top-left origin).</summary>
    public struct GUIRecord
    {
        public string kind, text;
        public Rect rect;
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static bool enabled = true;
        static readonly List<Vector2> clicks = new List<Vector2>();
        static List<GUIRecord> drawn = new List<GUIRecord>();
        internal static List<GUIRecord> lastFrame = new List<GUIRecord>();
        static string nextName, focusedName = string.Empty;
        internal static string typed;
        internal static bool returnPressed;

        internal static void BeginFrame(Touch[] touches)
        {
            clicks.Clear();
            foreach (Touch t in touches)
                if (t.phase == TouchPhase.Ended) clicks.Add(new Vector2(t.position.x, Screen.height - t.position.y));
            drawn = new List<GUIRecord>();
            Event.current = returnPressed ? new Event { type = EventType.KeyUp, keyCode = KeyCode.Return } : new Event();
            returnPressed = false;
        }

        internal static void EndFrame() { lastFrame = drawn; }

        internal static void BeginCall()
        {
            matrix = Matrix4x4.identity;
            enabled = true;
        }

        static Rect Place(string kind, string text, Rect r)
        {
            Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0));
            Vector3 b = matrix.MultiplyPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            var placed = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
            drawn.Add(new GUIRecord { kind = kind, text = text, rect = placed });
            return placed;
        }

        /// <summary>Takes this frame's first unused click inside the rect.</summary>
        static bool Click(Rect placed, out Vector2 at)
        {
            at = default(Vector2);
            if (!enabled) return false;
            for (int i = 0; i < clicks.Count; i++)
                if (placed.Contains(clicks[i]))
                {
                    at = clicks[i];
                    clicks.RemoveAt(i);
                    return true;
                }
            return false;
        }

        public static bool Button(Rect position, string text) { return Click(Place("button", text, position), out _); }
        public static bool Button(Rect position, Texture image) { return Button(position, image == null ? string.Empty : image.name); }
        /// <summary>
        /// The style argument is ignored here, as in the other overloads that take a GUIStyle; only
        /// the kind, caption and rect are recorded.
        /// </summary>
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, image); }

        public static void Label(Rect position, string text) { Place("label", text, position); }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }

        public static void DrawTexture(Rect position, Texture image) { Place("texture", image == null ? string.Empty : image.name, position); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }

        /// <summary>A tap inside sets the value from its x position.</summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Rect placed = Place("slider", value.ToString("F2"), position);
            if (!Click(placed, out Vector2 at)) return value;
            return leftValue + Mathf.Clamp01((at.x - placed.x) / placed.width) * (rightValue - leftValue);
        }

        /// <summary>Typed text goes to the focused field; a tap on a field focuses it.</summary>
        public static string TextField(Rect position, string text, int maxLength)
        {
            string controlName = nextName ?? string.Empty;
            nextName = null;
            Rect placed = Place("field", text, position);
            if (Click(placed, out _)) focusedName = controlName;
            if (typed != null && controlName == focusedName)
            {
                text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
                typed = null;
            }
            return text;
        }

        public static void SetNextControlName(string name) { nextName = name; }
        public static void FocusControl(string name) { focusedName = name; }
        public static string GetNameOfFocusedControl() { return focusedName; }
    }

    public class GUIElement : Behaviour
    {
        /// <summary>Screen rect in pixels from the bottom-left: viewport position plus the inset.</summary>
        internal virtual Rect ScreenRect { get { return new Rect(0, 0, 0, 0); } }

        public bool HitTest(Vector3 screenPosition) { return ScreenRect.Contains(screenPosition); }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Rect pixelInset;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        internal override Rect ScreenRect
        {
            get
            {
                Vector3 p = transform.position;
                // The transform's scale is not used, so the rect is the viewport point plus the
                // inset; Unity also adds the scaled screen size, so a scale of (1, 1, 1) there
                // covers the whole screen.
                return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
            }
        }
    }

    /// <summary>
    /// GUIText keeps the empty base rect, so HitTest on it is always false here, unlike Unity,
    /// which tests the text's screen area.
    /// </summary>
    public class GUIText : GUIElement
    {
        public string text = string.Empty;
        public Vector2 pixelOffset;
        public Font font;
        public Material material;
    }
}
