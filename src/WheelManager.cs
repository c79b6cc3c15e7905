using UnityEngine;

/// <summary>
/// Power of the wheel in the wheel game: while the game runs it grows by AddRotaionPower a
/// second (scaled by timeScale) and stays between MinPower and MaxPower. Stop brings it to rest.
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

	void Update()
	{
		if (!gameFlag || !useFlag)
		{
			return;
		}
		rotationPower += AddRotaionPower * Time.deltaTime * timeScale;
		if (rotationPower > MaxPower)
		{
			rotationPower = MaxPower;
		}
		if (rotationPower < MinPower)
		{
			rotationPower = MinPower;
		}
	}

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
