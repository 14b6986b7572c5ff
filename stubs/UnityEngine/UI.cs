// Stand-in for the Unity engine (not Unity's code): the UI widgets, pointer events and navigation
// components the scripts use. Widgets keep their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
        public Sprite sprite;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>The value is kept within minValue..maxValue.</summary>
    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float current;

        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    /// <summary>No pointer is ever over the UI here.</summary>
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }

    public class NavMeshObstacle : Behaviour { }
}
