// Stand-in for the game engine's UI and rendering components (UnityEngine, UnityEngine.UI,
// UnityEngine.Events): they hold the values the scripts set, and nothing is drawn. Animator
// remembers what was set without playing animations; the IMGUI calls record what they would draw
// and answer clicks that the host queues.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        float current;
        /// <summary>
        /// The range is fixed at 0 to 1 here, while Unity clamps to minValue and maxValue, which
        /// start at 0 and 1.
        /// </summary>
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        /// <summary>Listeners added at run time are not copied to a clone.</summary>
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Scrollbar : Behaviour
    {
        public int numberOfSteps;
    }

    public class ScrollRect : Behaviour
    {
        public Scrollbar horizontalScrollbar;
        float position;
        public float horizontalNormalizedPosition { get => position; set => position = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float volume = 1;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>The last trigger set (the host's screen shows it).</summary>
        [NonSerialized] public string lastTrigger;

        public void SetTrigger(string name) => lastTrigger = name;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class GUIStyle
    {
        public int fontSize;
        public float fixedHeight;
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle box = new GUIStyle();
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle horizontalScrollbar = new GUIStyle();
        public GUIStyle verticalScrollbar = new GUIStyle();
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static Color color = Color.white;
        static readonly List<string> drawn = new List<string>();
        static readonly Dictionary<string, int> buttonsDrawn = new Dictionary<string, int>();
        static string clickLabel;
        static int clickIndex;

        /// <summary>What OnGUI drew in the last frame: buttons as [label], then labels.</summary>
        public static IReadOnlyList<string> Drawn => drawn;

        /// <summary>A click on the index-th button with this label at the next OnGUI.</summary>
        public static void QueueClick(string label, int index)
        {
            clickLabel = label;
            clickIndex = index;
        }

        internal static void BeginFrame()
        {
            drawn.Clear();
            buttonsDrawn.Clear();
        }

        internal static void Reset()
        {
            BeginFrame();
            clickLabel = null;
            color = Color.white;
        }

        internal static void Draw(string item) => drawn.Add(item);

        internal static bool Click(string label)
        {
            buttonsDrawn.TryGetValue(label, out int index);
            buttonsDrawn[label] = index + 1;
            drawn.Add("[" + label + "]");
            if (clickLabel == label && clickIndex == index)
            {
                clickLabel = null;
                return true;
            }
            return false;
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        /// <summary>
        /// The position comes back unchanged because nothing scrolls here, while Unity returns the
        /// position after the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        /// <summary>
        /// Unity returns true when the user clicks. Here only a click queued with GUI.QueueClick
        /// gives true, and only once.
        /// </summary>
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Click(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Draw(text);
    }
}
