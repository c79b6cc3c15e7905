using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// Buys billingProductId from the store; a paid purchase is reported to the game server (with the
	/// report values int01..int04 the subclass fills: count, before, after, yen), then Success, else
	/// Failure; Finally after either.
	/// </summary>
	public class BillingController : MonoBehaviour
	{
		protected int? int01;
		protected int? int02;
		protected int? int03;
		protected int? int04;

		protected BillingProductId billingProductId;

		private string userId;

		protected void Initialize(string userId)
		{
			this.userId = userId;
		}

		// a tap on the buy button (NGUI sends OnClick)
		void OnClick()
		{
			OnClickExecute();
		}

		protected virtual void OnClickExecute()
		{
			GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
			GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
			GoogleIAB.purchaseProduct(billingProductId.ToString());
		}

		void StopListening()
		{
			GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceeded;
			GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
		}

		void PurchaseSucceeded(GooglePurchase gp)
		{
			StopListening();
			JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.Purchase,
				jo => Success(jo, gp),
				jo => Failure(jo),
				jo => Finally(jo),
				"device_id", Global.deviceId,
				"user_id", userId,
				"product_id", billingProductId.ToString(),
				"order_id", gp == null ? string.Empty : gp.orderId,
				"item_count", int01 ?? 0,
				"before", int02 ?? 0,
				"after", int03 ?? 0,
				"yen", int04 ?? 0).Start();
		}

		void PurchaseFailed(string error, int response)
		{
			StopListening();
			Debug.Log("購入失敗 " + billingProductId + " : " + error + " (" + response + ")");
			Failure(null);
			Finally(null);
		}

		public virtual void Success(JsonOperation jo, GooglePurchase gp)
		{
			Debug.Log("購入成功 " + billingProductId);
		}

		public virtual void Failure(JsonOperation jo)
		{
			Debug.Log("購入失敗 " + billingProductId);
		}

		public virtual void Finally(JsonOperation jo)
		{
			Debug.Log("購入処理終了 " + billingProductId);
		}
	}
}
