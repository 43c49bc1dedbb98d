// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): uGUI Text/Image, fonts, IMGUI calls; state only, nothing is drawn
namespace UnityEngine
{
    public class Font : Object
    {
        public Font() { }
        public Font(string name) { m_name = name; }
        public Material material { get; set; }
    }

    public class GUIContent
    {
        public string text { get; set; }
        public Texture image { get; set; }
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
    }

    public static class GUI
    {
        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public delegate void WindowFunction(int id);
        public static void Label(Rect position, string text) { }
        public static void Box(Rect position, string text) { }
        /// <summary>
        /// Unity's IMGUI controls report what the user did. In this stub Button is always false,
        /// and the slider, scrollbar, grid, scroll view and window return the value or rect they
        /// were given.
        /// </summary>
        public static bool Button(Rect position, string text) => false;
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue) => value;
        public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount) => selected;
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
        public static void FocusWindow(int windowID) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; } = new Material((Shader)null);
    }
    public abstract class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
    }
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_fill; } set { m_fill = Mathf.Clamp01(value); } }
        float m_fill = 1;
    }
}
