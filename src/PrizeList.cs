/*
 * Lays out one prize per valid roulette entry of the chosen wheel game, cloning the prize template
 * into a row and giving each clone its entry, then hides the template.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 商品リストの処理
/// </summary>
public class PrizeList : MonoBehaviour {
	
	//商品間の横距離
	private const float DistanceX = 70.0f;

	// ルーレットゲームの種類
	[SerializeField]
	private WheelGame.GameMode gameMode;

	// 商品プレハブ
	[SerializeField]
	private Prize prize;

	// 商品作成時の座標位置
	private Vector3 pos;

	//商品のリストの変数
	[SerializeField]
	private List<Prize> prizeList = new List<Prize>();
	
	void Start () {

		// With no template or no game information for this mode, nothing is built and the template
		// stays visible.
		if (prize == null || !WheelGame.CheckInformation(gameMode))
		{
			return;
		}
		
		int gameModeNo = (int)gameMode;

		Prize p = null;
		prizeList.Clear();
		//商品の数だけループ
		for (int i = 0, n = WheelGame.GameInformationList[gameModeNo].roulette_list.Count; i < n; i++) {
			// Null entries and entries with piece_id 0 or less get no prize.
			if (WheelGame.GameInformationList[gameModeNo].roulette_list[i] == null ||
				WheelGame.GameInformationList[gameModeNo].roulette_list[i].piece_id <= 0)
			{
				continue;
			}

			//商品を作成
			p = Instantiate(prize);
			p.transform.name = "Prize" + (i + 1);
			p.transform.parent = prize.transform.parent;
			p.transform.localScale = prize.transform.localScale;
			p.transform.localEulerAngles = prize.transform.localEulerAngles;
			
            pos = prize.transform.localPosition;
            // The offset uses the count of prizes already placed, not i, so skipped entries leave
            // no gap; the third prize made sits 140 units right of the template.
            pos.x += DistanceX * prizeList.Count;
            p.transform.localPosition = pos;
			
			//商品の情報を商品作成時に渡す
			p.roulette_list = WheelGame.GameInformationList[gameModeNo].roulette_list[i];
			
			prizeList.Add(p);
		}

		prize.gameObject.SetActive(false);
	}
	
	void Update () {
	
	}
}
