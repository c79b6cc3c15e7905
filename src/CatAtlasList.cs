using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sprite atlases the shop and item screens pick from.
/// </summary>
public class CatAtlasList : MonoBehaviour
{
	public UIAtlas shopAtlas;
	public UIAtlas itemAtlas;
	public UIAtlas animetionAtlas;
	public UIAtlas backgroundAtlas;
	public UIAtlas collectionAtlas;
	// a sprite on the common atlas
	public UISprite normalSprite;
	// the atlas holding each cat's sprites, by cat number
	public List<UIAtlas> catAtlasList = new List<UIAtlas>();

	/// <summary>
	/// The atlas of cat catNo, or null when there is none.
	/// </summary>
	public UIAtlas GetAtlas(int catNo)
	{
		if (catNo < 0 || catNo >= catAtlasList.Count)
		{
			return null;
		}
		return catAtlasList[catNo];
	}
}
