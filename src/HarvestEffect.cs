using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Harvest effect: icons pop up at the harvested building and fly to the box button, the coin
/// display or a named target. Coins held back in the header come back as the icons arrive.
/// </summary>
public class HarvestEffect : MonoBehaviour
{
	public enum EffectType
	{
		Box,//アイテムボックスへ
		Coin,//コインへ
	}

	public static HarvestEffect Instance = null;

	//拡大の時間
	private const float ScaleTime = 0.3f;
	//移動の時間
	private const float MoveTime = 0.8f;
	//アイコンごとの間隔
	private const float IntervalTime = 0.05f;

	//アイコンの元
	public UISprite iconBase;
	//個数表示の元
	public UILabel numLabelBase;
	//飛び先
	public Transform boxTarget;
	public Transform coinTarget;
	//名前で指定する飛び先 ("Shop" など)
	public List<Transform> targetList = new List<Transform>();

	void Awake()
	{
		Instance = this;
		if (iconBase != null)
		{
			iconBase.gameObject.SetActive(false);
		}
		if (numLabelBase != null)
		{
			numLabelBase.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Starts the effect; returns false (nothing shown) when there is no icon to fly or nowhere
	/// to fly to. coin is given back to the header display as the icons arrive; callback runs
	/// when the last icon has arrived.
	/// </summary>
	public bool SetHarvestEffect(int count, iTween.EaseType moveEaseType, iTween.EaseType scaleEaseType, EffectType effectType, Vector3 pos, Vector3 scale, string spriteName, int num, bool numFlag, System.Action callback = null, int coin = 0, float delay = 0f, string targetName = "")
	{
		Transform target = GetTarget(effectType, targetName);
		if (count <= 0 || iconBase == null || target == null)
		{
			return false;
		}
		StartCoroutine(Play(count, moveEaseType, scaleEaseType, target, pos, scale, spriteName, num, numFlag, callback, coin, delay));
		return true;
	}

	private Transform GetTarget(EffectType effectType, string targetName)
	{
		if (!string.IsNullOrEmpty(targetName))
		{
			for (int i = 0, n = targetList.Count; i < n; i++)
			{
				if (targetList[i] != null && targetList[i].name == targetName)
				{
					return targetList[i];
				}
			}
		}
		return effectType == EffectType.Coin ? coinTarget : boxTarget;
	}

	private IEnumerator Play(int count, iTween.EaseType moveEaseType, iTween.EaseType scaleEaseType, Transform target, Vector3 pos, Vector3 scale, string spriteName, int num, bool numFlag, System.Action callback, int coin, float delay)
	{
		//個数表示
		UILabel numLabel = null;
		if (numFlag && numLabelBase != null)
		{
			numLabel = Instantiate(numLabelBase);
			numLabel.transform.parent = numLabelBase.transform.parent;
			numLabel.transform.localScale = numLabelBase.transform.localScale;
			numLabel.transform.position = pos;
			numLabel.text = "+" + num;
			numLabel.gameObject.SetActive(true);
		}

		Vector3 baseScale = iconBase.transform.localScale;
		List<GameObject> iconList = new List<GameObject>();
		for (int i = 0; i < count; i++)
		{
			UISprite icon = Instantiate(iconBase);
			icon.transform.parent = iconBase.transform.parent;
			icon.transform.position = pos;
			icon.transform.localScale = scale;
			icon.spriteName = spriteName;
			icon.gameObject.SetActive(true);
			iconList.Add(icon.gameObject);

			float iconDelay = delay + i * IntervalTime;
			iTween.ScaleTo(icon.gameObject, iTween.Hash("x", baseScale.x, "y", baseScale.y, "z", baseScale.z, "time", ScaleTime, "delay", iconDelay, "easetype", scaleEaseType));
			iTween.MoveTo(icon.gameObject, iTween.Hash("x", target.position.x, "y", target.position.y, "time", MoveTime, "delay", iconDelay + ScaleTime, "easetype", moveEaseType));
		}

		//到着したアイコンから消してコインを表示に戻す
		int coinRest = coin;
		for (int i = 0; i < count; i++)
		{
			yield return new WaitForSeconds(i == 0 ? delay + ScaleTime + MoveTime : IntervalTime);
			Destroy(iconList[i]);
			int part = (i == count - 1) ? coinRest : coin / count;
			coinRest -= part;
			if (part != 0)
			{
				CityHeader.AddMinusCoin(-part);
			}
		}

		if (numLabel != null)
		{
			Destroy(numLabel.gameObject);
		}
		if (callback != null)
		{
			callback();
		}
	}
}
