using UnityEngine;

/// <summary>
/// The "not enough coins / diamonds" prompt.
/// </summary>
public class BuyCheckWindow : MonoBehaviour
{
	public MessageWindow messageWindow;

	/// <summary>
	/// Words the prompt for the currency that ran short.
	/// </summary>
	public void SetCurrencyType(BuyDiamondButton.CurrencyType currencyType)
	{
		string currency = currencyType == BuyDiamondButton.CurrencyType.Coin
			? LocalizationCustom.Get("85", LocalizationCustom.LocalizeType.Normal)
			: LocalizationCustom.Get("49", LocalizationCustom.LocalizeType.Normal);
		messageWindow.text = currency + LocalizationCustom.Get("bc1", LocalizationCustom.LocalizeType.Normal);
	}
}
