using UnityEngine;

/// <summary>
/// Town header: shows the coins and diamonds held, less what is held back from the display
/// (coins still flying in the harvest effect, diamonds reserved for items in the ready window).
/// </summary>
public class CityHeader : MonoBehaviour
{
	//ダイヤ表示の減り方 (1秒あたり)
	private const float DiamondCountSpeed = 60f;

	public static CityHeader instance = null;

	public UILabel coinLabel;
	public UILabel diamondLabel;

	//表示から引くコイン
	public int coinDummy = 0;
	//表示から引くダイヤ
	public int diamondDummy = 0;
	//表示中の引くダイヤ (diamondDummyへ近づく)
	public int diamondDummyNow = 0;

	private float diamondCount = 0f;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Adds coins to (positive) or gives them back from (negative) the amount held back from the
	/// coin display, and updates the display.
	/// </summary>
	public static void AddMinusCoin(int coin)
	{
		if (instance == null)
		{
			return;
		}
		instance.coinDummy += coin;
		instance.UpdateLabel();
	}

	void Update()
	{
		//表示中のダイヤを少しずつ合わせる
		if (diamondDummyNow != diamondDummy)
		{
			diamondCount += DiamondCountSpeed * Time.deltaTime;
			int step = (int)diamondCount;
			diamondCount -= step;
			if (diamondDummyNow < diamondDummy)
			{
				diamondDummyNow = System.Math.Min(diamondDummyNow + step, diamondDummy);
			}
			else
			{
				diamondDummyNow = System.Math.Max(diamondDummyNow - step, diamondDummy);
			}
		}
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		if (SaveData.instance == null || SaveData.instance.data == null)
		{
			return;
		}
		if (coinLabel != null)
		{
			coinLabel.text = (SaveData.instance.data.coinNum - coinDummy).ToString();
		}
		if (diamondLabel != null)
		{
			diamondLabel.text = (SaveData.instance.data.diamondPoint - diamondDummyNow).ToString();
		}
	}
}
