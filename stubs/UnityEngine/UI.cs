// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): UnityEngine.UI and UnityEngine.EventSystems.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		[field: SerializeField]
		public Sprite sprite { get; set; }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class PointerEventData
	{
		public Vector2 position { get; set; }
		public int pointerId { get; set; }
	}
}
