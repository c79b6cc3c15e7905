/*
 * Plays the title ad once, when the saved star list has at least AdDispStage - 1 entries and an ad
 * is loaded; play marks the ad as shown.
 */
using UnityEngine;

public class TitleAdOpner : MonoBehaviour
{
	public Cross.Android.Ad.AdController adController;
	public bool play;

	void Update()
	{
		if(adController == null)
		{
			return;
		}

		//一定ステージ到達後、広告の読み込みが済んでいたら一度だけ再生
		if(SaveData.instance.data.stageStars.Count >= DiamondShop.AdDispStage - 1 && Cross.Android.Ad.AdManager.IsLoaded && !play)
		{
			play = true;
			adController.Play();
		}
	}
}
