using UnityEngine;

/// <summary>
/// Power of the wheel in the wheel game (the game stays off: WheelGame.DispFlag). Stop brings it
/// to rest.
/// </summary>
public class WheelManager : MonoBehaviour
{
	public bool useFlag = false;
	public bool gameFlag = false;
	//回転の向きを逆にする
	public bool flipFlag = false;
	public float rotationPower = 0;
	public float AddRotaionPower = 0;
	public float MaxPower = 0;
	public float MinPower = 0;
	public float timeScale = 1;

	//ゲーム開始前の状態に戻す
	public void Reset()
	{
		useFlag = true;
		gameFlag = false;
		rotationPower = 0;
		timeScale = 1;
	}

	//止める (失敗)
	public void Stop()
	{
		useFlag = false;
		rotationPower = 0;
	}
}
