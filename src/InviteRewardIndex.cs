using UnityEngine;

/// <summary>
/// One row of the invite reward list (filled by InviteManager).
/// </summary>
public class InviteRewardIndex : MonoBehaviour
{
	public UILabel itemNameLabel;
	public UILabel getCountLabel;
	public UILabel getRankLabel;
	public UISprite icon;
	public UILabel clearLabel;
}
