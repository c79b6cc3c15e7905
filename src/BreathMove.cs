using UnityEngine;

/// <summary>
/// Breathing animation of a login bonus icon; the login bonus removes it once a day's icon is
/// stamped.
/// </summary>
public class BreathMove : MonoBehaviour
{
}
