/*
 * A dust object that is removed by a touch-down or a drag over it: it destroys itself, awards one
 * level point at its position, decrements the saved dust count and plays the dust sound, unless a
 * window is open or a cat or an item is being held.
 */
using UnityEngine;

public class DustManager : MonoBehaviour {
	public	BoxCollider			boxCollider;
	public	TrainingLevelManager trainingLevelManager;
	public	CageManager			cageManager;

	private	void TouchEventMove()
	{
		DustDestroy();
	}

	private	void TouchEventDown()
	{
		DustDestroy();
	}

	private	void	DustDestroy()
	{
		if ((cageManager.CheckWindowOpen() || cageManager.CheckCatsCatch()) || cageManager.CheckItemCatch())
		{
			return;
		}
		
		Destroy(gameObject);


		trainingLevelManager.AddLevelPoint( 1, false, transform.localPosition, transform.localScale );


		SaveData.instance.data.dustNum--;
		MainManager.instance.PlaySound(MainManager.SoundType.Dust);
	}
}
