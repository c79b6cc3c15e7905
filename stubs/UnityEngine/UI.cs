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
	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class PointerEventData
	{
	}
}
