using System.Collections;
using UnityEngine;

/// <summary>
/// Town experience: experience gained (from order rewards) is added after a short delay and
/// shown as a "+exp" label.
/// </summary>
public class CityLevelUpManager : MonoBehaviour
{
	//表示の時間
	private const float ShowTime = 1.5f;

	public UILabel expLabel;
	//貯まった経験値
	public int exp = 0;

	public void AddExp(int exp, float delay)
	{
		StartCoroutine(Add(exp, delay));
	}

	private IEnumerator Add(int add, float delay)
	{
		yield return new WaitForSeconds(delay);
		exp += add;
		if (expLabel == null)
		{
			yield break;
		}
		expLabel.text = "+" + add;
		expLabel.gameObject.SetActive(true);
		yield return new WaitForSeconds(ShowTime);
		expLabel.gameObject.SetActive(false);
	}
}
