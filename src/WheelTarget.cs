using UnityEngine;

/// <summary>
/// A ball of the wheel game. Player balls wait in a queue; a shot ball flies up until it touches
/// the wheel (it sticks: success) or a ball already stuck on the wheel (miss).
/// </summary>
public class WheelTarget : MonoBehaviour
{
	//発射の速さ (1秒あたり)
	private const float ShootSpeed = 1500f;
	//針が現れる時間
	private const float NeedleTime = 0.3f;

	public UISprite ball;
	public SphereCollider collider;
	public UIWidget needle;
	public WheelGame wheelGame;
	public bool player;
	public bool shoot;
	public bool ready;

	private bool needleAnime = false;

	void Update()
	{
		if (player && shoot)
		{
			transform.localPosition += Vector3.up * ShootSpeed * Time.deltaTime;
		}
		if (needleAnime && needle != null)
		{
			float alpha = needle.alpha + Time.deltaTime / NeedleTime;
			if (alpha >= 1f)
			{
				alpha = 1f;
				needleAnime = false;
			}
			needle.alpha = alpha;
		}
	}

	//ホイールに刺さった針を表示する
	public void SetNeedleAnime()
	{
		if (needle == null)
		{
			return;
		}
		needle.alpha = 0;
		needleAnime = true;
	}

	void OnTriggerEnter(Collider other)
	{
		if (!player || !shoot || wheelGame == null)
		{
			return;
		}
		if (other == wheelGame.wheelCollider)
		{
			shoot = false;
			wheelGame.RemoveTargetPlayer(this);
			wheelGame.Success(this);
			return;
		}
		WheelTarget target = other.GetComponent<WheelTarget>();
		if (target != null && !target.player)
		{
			shoot = false;
			wheelGame.Miss(this);
		}
	}
}
