// Stands in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUILayoutOption). OnGUI is never
// called here (nothing is drawn): no button is pressed and a text field gives back its text.
namespace UnityEngine
{
    public class GUIStyle { }

    public sealed class GUISkin : Object
    {
        public GUIStyle textField { get; set; } = new GUIStyle();
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static GUISkin skin { get; } = new GUISkin();
        public static bool Button(Rect position, string text) => false;
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { }
        public static string TextField(Rect position, string text) => text;
        public static string GetNameOfFocusedControl() => string.Empty;
        public static void SetNextControlName(string name) { }
        /// <summary>
        /// The scroll position comes back exactly as it was passed in, whereas Unity returns it
        /// moved by any scrolling the user did inside the view.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => text;
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption();
    }
}
