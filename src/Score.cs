using UnityEngine;

/// <summary>
/// Score of the stage being played; the result window shows currentValue.
/// </summary>
public class Score : MonoBehaviour
{
	public int currentValue = 0;
}
