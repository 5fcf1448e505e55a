// Stand-in for Unity's PointerEventData.
namespace UnityEngine.EventSystems {
    public class PointerEventData : BaseEventData {
        public Vector2 position;
    }
}
