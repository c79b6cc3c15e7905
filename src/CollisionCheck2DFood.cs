/*
 * When another trigger that has its own CollisionCheck2DFood with a furnitureManager enters or
 * leaves, adds or removes that other object's furniture in catManager's city food list. Nothing
 * happens on this side unless catManager is set.
 */
using UnityEngine;

public class CollisionCheck2DFood : MonoBehaviour {

	[SerializeField]
	private CatManager catManager;

	[SerializeField]
	private FurnitureManager furnitureManager;

	void OnTriggerEnter2D(Collider2D col)
	{
		if(catManager == null){
			return;
		}

		CollisionCheck2DFood check = col.GetComponent<CollisionCheck2DFood>();
		if(check == null || check.furnitureManager == null){
			return;
		}

		catManager.AddCityFoodList(check.furnitureManager);
	}

	void OnTriggerExit2D(Collider2D col)
	{
		if(catManager == null){
			return;
		}
		
		CollisionCheck2DFood check = col.GetComponent<CollisionCheck2DFood>();
		if(check == null || check.furnitureManager == null){
			return;
		}
		
		catManager.RemoveCityFoodList(check.furnitureManager);
	}
}
