/*
 * Builds the room's decoration objects by cloning a template FurnitureManager under the template's
 * own parent. In visit mode it makes one visible clone for each non-null entry in the visited
 * user's decoration array and places it at that entry's x and y. Otherwise it makes 32 hidden
 * clones numbered 1 to 32, then attaches the player's saved decoration items to them by item_id,
 * and shows only those whose use flag is Cage1. The template is hidden at the end of Start unless
 * an early return skipped that step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DecorationManager : MonoBehaviour {
	public  FurnitureManager			decorationBase;
	public	List<FurnitureManager>		decorationList	= new List<FurnitureManager>();

	private void Start() {
		if (CageManager.DressUpScene) return;

		// Starting from an empty list keeps indices aligned with the clones built below: the
		// non-visit path relies on index i holding item number i + 1.
		decorationList.Clear();

		if (VisitManager.VisitMode)
		{
			if (VisitManager.userOuchiInfo == null || VisitManager.userOuchiInfo.decoration == null) return;

			for (int i = 0, imax = VisitManager.userOuchiInfo.decoration.Length; i < imax; ++i)
			{
				if (VisitManager.userOuchiInfo.decoration[i] == null) continue;

				FurnitureManager	item	= Instantiate(decorationBase);
				item.transform.parent		= decorationBase.transform.parent;
				item.transform.localScale	= Vector3.one;
				item.name					= "Decoration" + VisitManager.userOuchiInfo.decoration[i].id;

				// Only x and y come from the saved entry, so the clone keeps the template's z.
				Vector3	pos = decorationBase.transform.localPosition;
				pos.x						= VisitManager.userOuchiInfo.decoration[i].x;
				pos.y						= VisitManager.userOuchiInfo.decoration[i].y;
				item.transform.localPosition= pos;
				item.gameObject.SetActive(true);

				
				item.itemNo	= VisitManager.userOuchiInfo.decoration[i].id;
				decorationList.Add(item);
			}
		}
		else
		{
			List<Tbl_User_Item>	dataItemList	= SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Decoration);

			// With 32 slots, item_id values 1 to 32 map to list indices 0 to 31.
			for (int i = 0; i < 32; i++) {	// とりま32個
				FurnitureManager script	= Instantiate(decorationBase);
				script.transform.parent			= decorationBase.transform.parent;
				script.transform.localScale		= Vector3.one;
				script.transform.localPosition	= decorationBase.transform.localPosition;
				script.name						= "Decoration" + (i + 1);
				script.gameObject.SetActive(false);
				decorationList.Add(script);

				decorationList[i].itemNo = i + 1;
			}

			for (int i = 0, imax = dataItemList.Count; i < imax; i++) {
				// Items past the last slot are skipped, e.g. an item_id of 33 would need index 32,
				// which is out of range.
				if (dataItemList[i] == null || decorationList.Count <= dataItemList[i].item_id - 1)
					continue;

				// Every listed item gets its useItem record, but only Cage1 items are made visible
				// and given their sprite.
				decorationList[dataItemList[i].item_id - 1].useItem = dataItemList[i];

				if (dataItemList[i].use_flag == (int)ORMAccess.UseFlagType.Cage1)
				{
					// 可視状態にする
					decorationList[dataItemList[i].item_id - 1].gameObject.SetActive(true);
					// スキン変更
					decorationList[dataItemList[i].item_id - 1].ChangeSprite(dataItemList[i].item_id);
				}
			}
		}
		
		//	BaseはExcept。
		decorationBase.gameObject.SetActive(false);
	}
}
