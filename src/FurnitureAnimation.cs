using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animated look of a building: its sprites (for the move tint) and the objects shown while its
/// product is ready and while it has nothing to do.
/// </summary>
public class FurnitureAnimation : MonoBehaviour
{
	public List<SpriteRenderer> spriteRendererList = new List<SpriteRenderer>();

	//完成時に表示
	public GameObject maxTimeObject;
	//待機時に表示
	public GameObject noneTimeObject;

	public void SetMaxTimeObject(bool active)
	{
		if (maxTimeObject != null)
		{
			maxTimeObject.SetActive(active);
		}
	}

	public void SetNoneTimeObject(bool active)
	{
		if (noneTimeObject != null)
		{
			noneTimeObject.SetActive(active);
		}
	}
}
