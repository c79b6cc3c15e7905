/*
 * Holds an inspector move switch and target position, with no behaviour.
 */
using UnityEngine;

public class iOSMoveObject : MonoBehaviour
{
	[SerializeField] private bool move = false;
	[SerializeField] private Vector3 newPos = Vector3.zero;
}
