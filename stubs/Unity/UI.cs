// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): plain
// records of what the scripts set, no drawing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public TextAnchor alignment;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>No UI element is ever under a touch in the stand-in.</summary>
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
