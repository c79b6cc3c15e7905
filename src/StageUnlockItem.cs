using UnityEngine;

/// <summary>
/// Ready window slot showing what a coming stage unlocks (a recipe or a stage reward) and how
/// many stages remain until it.
/// </summary>
public class StageUnlockItem : MonoBehaviour
{
	public int stageNo;
	public bool recipe;
	public int recipeNo;
	//次に遊ぶステージ
	public int userStageNo;

	public UISprite icon;
	public UILabel stageLabel;
	public UILabel restLabel;

	public void Init()
	{
		// A slot that got no stage stays hidden.
		gameObject.SetActive(stageNo > 0);
		if (stageNo <= 0)
		{
			return;
		}
		if (icon != null)
		{
			icon.spriteName = recipe ? FurnitureManager.GetItemSpriteName(ORMAccessMst.MstItemCategory.food, recipeNo, false) : "frame_6_1";
		}
		if (stageLabel != null)
		{
			stageLabel.text = "Stage:" + stageNo;
		}
		if (restLabel != null)
		{
			restLabel.text = (stageNo - userStageNo).ToString();
		}
	}
}
