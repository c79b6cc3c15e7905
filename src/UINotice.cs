using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// New-item badge on a menu button: the counts are stored per type, and each badge shows while
/// its type's count is above zero.
/// </summary>
public class UINotice : MonoBehaviour
{
	private static Dictionary<UINoticeType, int> noticeNum = new Dictionary<UINoticeType, int>();

	public UINoticeType type;
	public GameObject badge;
	public UILabel numLabel;

	public static void SetNotice(UINoticeType type, int count)
	{
		noticeNum[type] = count;
	}

	void Update()
	{
		int count;
		noticeNum.TryGetValue(type, out count);
		if (badge != null)
		{
			badge.SetActive(count > 0);
		}
		if (numLabel != null)
		{
			numLabel.text = count.ToString();
		}
	}
}
