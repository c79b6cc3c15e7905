using UnityEngine;

/// <summary>
/// Training level of the pet: points earned in the cage (e.g. by cleaning dust) add to the saved
/// training experience, which gives the training level.
/// </summary>
public class TrainingLevelManager : MonoBehaviour
{
	// 動画視聴（無料）でスタミナを回復した
	public static bool Video = false;

	// 1レベル上がるのに必要なポイント
	public const int LevelPoint = 100;

	// ポイント獲得演出の表示時間
	public const float EffectTime = 1.0f;

	public UILabel levelLabel;
	public GameObject pointEffect;

	private float effectTimer = 0.0f;

	/// <summary> 経験値からトレーニングレベルへ変換（1始まり） </summary>
	public static int ChangeLevelNum()
	{
		return SaveData.instance.data.trainingExp / LevelPoint + 1;
	}

	void Update()
	{
		if (effectTimer <= 0.0f)
		{
			return;
		}

		effectTimer -= Time.deltaTime;
		if (effectTimer <= 0.0f)
		{
			pointEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Adds training points and shows the point effect at the given place; save writes the save
	/// data at once.
	/// </summary>
	public void AddLevelPoint(int point, bool save, Vector3 pos, Vector3 scale)
	{
		SaveData.instance.data.trainingExp += point;

		if (save)
		{
			SaveData.instance.Save();
		}

		if (levelLabel != null)
		{
			levelLabel.text = ChangeLevelNum().ToString();
		}

		// 獲得演出
		if (pointEffect != null)
		{
			pointEffect.transform.localPosition = pos;
			pointEffect.transform.localScale = scale;
			pointEffect.SetActive(true);
			effectTimer = EffectTime;
		}
	}
}
