// Stand-in for Unity's EventSystems pointer data and handler interfaces: the host sends the touches.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only pointerId and position exist here, while Unity's PointerEventData also has delta,
    /// pressPosition and more.
    /// </summary>
    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position;
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
