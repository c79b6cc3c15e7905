// Stands in for NGUI's UIScrollView: the game only turns it on and off (Behaviour.enabled); dragging
// is not simulated.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
