/*
 * Each frame while a roulette entry is assigned, shows its prize icon by category and id, its
 * amount as a label, and keeps the check mark hidden.
 */
using UnityEngine;

public class Prize : MonoBehaviour {

	
	[SerializeField] private UISprite prizeSprite;
	[SerializeField] private UILabel prizeNumLabel;
	[SerializeField] private UISprite checkSprite;
	public GachaTest.RouletteList roulette_list;

	// Use this for initialization
	void Start () {
				
	}
	
	// Update is called once per frame
	void Update () {
		if (roulette_list == null)
			return;
		
		if (prizeSprite != null)
			BuyDiamondWindow.SetSpriteName( prizeSprite, (BuyDiamondWindow.Category)roulette_list.e_cat, roulette_list.e_id );
		
		if (prizeNumLabel != null) {
			// For example, an e_vol of 3 displays "x3".
			prizeNumLabel.text = "x" + roulette_list.e_vol;
		}

		if (checkSprite != null) {
			// This is reset every frame, so any other change to this alpha lasts only until the
			// next Update.
			checkSprite.alpha = 0f;
		}

	}
}
