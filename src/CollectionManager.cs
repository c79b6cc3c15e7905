using UnityEngine;

/// <summary>
/// Keeps the collection counts as they were when the board was last shown ('_'-joined, as
/// SaveData stores them), so that newly found items can be marked.
/// </summary>
public class CollectionManager : MonoBehaviour
{
	public string oldCollectionListString = string.Empty;

	/// <summary>
	/// Before the first look there is nothing to compare with: the current counts are taken, so
	/// nothing is marked new.
	/// </summary>
	public void GetItemCheckAll()
	{
		if (!string.IsNullOrEmpty(oldCollectionListString))
		{
			return;
		}
		string text = string.Empty;
		for (int i = 0, n = SaveData.instance.collectionNumList.Count; i < n; i++)
		{
			text += SaveData.instance.collectionNumList[i] + "_";
		}
		oldCollectionListString = text;
	}
}
