using UnityEngine;

/// <summary>
/// A ball of the wheel game (the game stays off: WheelGame.DispFlag): player balls wait in a
/// queue and are shot at the wheel.
/// </summary>
public class WheelTarget : MonoBehaviour
{
	public UISprite ball;
	public SphereCollider collider;
	public UIWidget needle;
	public WheelGame wheelGame;
	public bool player;
	public bool shoot;
	public bool ready;

	//ホイールに刺さった針を表示する
	public void SetNeedleAnime()
	{
	}
}
