// Stand-in for Unity's UI and event-system types (not Unity): the components keep their values,
// as nothing is drawn here; the host or a test calls the pointer handlers as the EventSystem would.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Image : Behaviour
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public Sprite sprite;
        public Color color = Color.white;
        public Type type;
        public FillMethod fillMethod;
        public int fillOrigin;
        public float fillAmount = 1f;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public int pointerId;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>src/ imports this namespace but calls nothing in it; scenes load through Application.LoadLevel.</summary>
    public static class SceneManager { }
}
