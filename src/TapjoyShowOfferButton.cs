/*
 * Click handler that opens the Tapjoy offer wall for a configured placement.
 */
using UnityEngine;

public class TapjoyShowOfferButton : MonoBehaviour 
{
	[SerializeField]private DiamondShop.TapjoyPlace tapjoyPlace;

	void OnClick()
	{
		// Does nothing unless the reward list has an entry at this placement's enum index.
		if(DiamondShop.TapjoyAndCARewardList.Count <= (int)tapjoyPlace)
			return;

		TapjoyPlacement.ShowWall();
	}
}
