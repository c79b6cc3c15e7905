using UnityEngine;

/// <summary>
/// Holds the town's shared windows (shop, recipe list, speed-up, not-enough-coins prompt) so
/// that buildings can open them.
/// </summary>
public class CageWindowManager : MonoBehaviour
{
	public static CageWindowManager Instance = null;

	public ShopWindow shopWindow;
	public RecipeWindow recipeWindow;
	public ShorterWorkingWindow shorterWorkingWindow;
	public BuyCheckWindow buyCheckWindow;

	void Awake()
	{
		Instance = this;
	}

	/// <summary> 街のショップを開く（今のタブで） </summary>
	public void OpenShopWindow()
	{
		shopWindow.SetTabOpen(shopWindow.baseCategory, true);

		// チュートリアル用
		CityTutorial.SetData(CityTutorial.Place.TreeItemTap);
	}
}
