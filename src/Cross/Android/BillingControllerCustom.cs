#if UNITY_ANDROID

using UnityEngine;
using MiniJSON;

namespace Cross.Android
{
	public class BillingControllerCustom : BillingController 
	{
		bool lateUpdate = true;

		const int ContinueTicketNum = 1;
		const int EventContinueTicketNum = 1;

		private int ItemCount 
		{ 
			get{ return int01 ?? 0; }
			set{ int01 = value; } 
		}
		private int Before 
		{ 
			get{ return int02 ?? 0; }
			set{ int02 = value; }
		}
		private int After 
		{ 
			get{ return int03 ?? 0; }
			set{ int03 = value; }
		}
		private int Yen 
		{ 
			get{ return int04 ?? 0; }
			set{ int04 = value; }
		}

		public BillingProductId BillingProductId
		{
			get{ return billingProductId; }
			set{ billingProductId = value; }
		}

		void LateUpdate()
		{
			if(lateUpdate)
			{
				lateUpdate = false;
				if(SaveData.instance == null)
					return;
				if(SaveData.instance.data == null)
					return;
				Initialize(SaveData.instance.data.user_id);
			}
		}

		public override void Success(JsonOperation jo, GooglePurchase gp)
		{
			SaveData.instance.data.isPurchase++;
			
			switch(BillingProductId)
			{
			case BillingProductId.diamond1:
			case BillingProductId.diamond2:
			case BillingProductId.diamond3:
			case BillingProductId.diamond4:
			case BillingProductId.diamond5:
			case BillingProductId.diamond6:
				BuySuccessDiamond(BillingProductId.ToString());
				break;
			case BillingProductId.lifepoint:
				BuySuccessLifePoint();
				break;
			case BillingProductId.stageunlock:
				BuySuccessStageUnlock();
				break;
			case BillingProductId.continueticket:
				BuySccessContinueTicket();
				break;
			case BillingProductId.eventcontinueticket:
				BuySccessEventContinueTicket();
				break;
			case BillingProductId.itempack:
				BuySuccessItemPack();
				break;
			case BillingProductId.cat22:
				BuySuccessCat(22);
				break;
			}
			try
			{
				Cross.Android.Analytics.AnalyticsManager.MeasureTransaction(
					BillingProductId.ToString(),BillingProductId.ToString(),
					this.Yen, gp == null ? string.Empty : gp.orderId);
				AppsFlyerCustom.Purchase(this.Yen);
			}
			catch
			{
			}
		}
		public override void Failure(JsonOperation jo)
		{
		}
		public override void Finally(JsonOperation jo)
		{
		}

		public void OnClickExecuteOnCode()
		{
			OnClickExecute();
		}

		protected override void OnClickExecute()
		{
			switch(BillingProductId)
			{
			case BillingProductId.diamond1:
			case BillingProductId.diamond2:
			case BillingProductId.diamond3:
			case BillingProductId.diamond4:
			case BillingProductId.diamond5:
			case BillingProductId.diamond6:
				if(!SetDataDiamond(BillingProductId.ToString()))
					return;
				break;
			case BillingProductId.lifepoint:
				SetDataLifePoint();
				break;
			case BillingProductId.stageunlock:
				SetDataStageUnlock();
				break;
			case BillingProductId.continueticket:
				SetDataContinueTicket();
				break;
			case BillingProductId.eventcontinueticket:
				SetDataEventContinueTicket();
				break;
			case BillingProductId.itempack:
				SetDataItemPack();
				break;
			case BillingProductId.cat22:
				SetDataCat(22);
				break;
			}
			base.OnClickExecute();
		}

		bool SetDataDiamond(string productId)
		{
			var diamondInfo = DiamondShop.GetDiamondInfo(productId);
			if(diamondInfo == null)
				return false;

			ItemCount = diamondInfo.num;
			Before = SaveData.instance.data.diamondPoint;
			After = SaveData.instance.data.diamondPoint + ItemCount;
			Yen = diamondInfo.valueJP;
			return true;
		}
		void BuySuccessDiamond(string productId)
		{
			var diamondInfo = DiamondShop.GetDiamondInfo(productId);
			if(diamondInfo == null)
				return;
			
			SaveData.instance.data.diamondPoint += diamondInfo.num;
			SaveData.instance.Save();
		}

		void SetDataLifePoint()
		{
			ItemCount = 5;
			Before = SaveData.instance.data.chancePoint;
			After = SaveData.instance.data.chancePoint + ItemCount;
			Yen = 99;
		}
		void BuySuccessLifePoint()
		{
			SaveData.instance.data.chancePoint += 5;
			SaveData.instance.Save();
		}

		void SetDataStageUnlock()
		{
			ItemCount = 15;
			if(SaveData.instance.data.playLockStage == 35){
				ItemCount = 25;
			}
			Before = SaveData.instance.data.playLockStage;
			After = SaveData.instance.data.playLockStage + ItemCount;
			Yen = 99;
		}
		void BuySuccessStageUnlock()
		{
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Ticket);
		}

		void SetDataContinueTicket()
		{
			ItemCount = 1;
			Before = SaveData.instance.data.continuePoint;
			After = SaveData.instance.data.continuePoint + ItemCount;
			Yen = 99;
		}
		void BuySccessContinueTicket()
		{
			SaveData.instance.data.continuePoint++;
			SaveData.instance.Save();
		}

		void SetDataEventContinueTicket()
		{
			ItemCount = 1;
			Before = SaveData.instance.data.eventContinueTicket;
			After = SaveData.instance.data.eventContinueTicket + ItemCount;
			Yen = 99;
		}
		void BuySccessEventContinueTicket()
		{
			SaveData.instance.data.eventContinueTicket++;
			SaveData.instance.Save();
		}

		void SetDataItemPack()
		{
			ItemCount = DiamondShop.ItemPackNum;
			Before = SaveData.instance.data.hammerPoint;
			After = SaveData.instance.data.hammerPoint + ItemCount;
			Yen = 99;
		}
		void BuySuccessItemPack()
		{
			int num = DiamondShop.ItemPackNum;
			DiamondShop.ItemPackFlag = false;
			SaveData.instance.data.crossPoint += num;
			SaveData.instance.data.bombPoint += num;
			SaveData.instance.data.rainbowPoint += num;
			SaveData.instance.data.hammerPoint += num;
			if(SaveData.instance.data.itemPack == 0){
				SaveData.instance.data.itemPack = 1;
			}
			SaveData.instance.Save();
			SceneManager2.instance.Load(Application.loadedLevelName);
		}

		void SetDataCat(int catNo)
		{
			ItemCount = catNo;
			Yen = 99;
		}
		void BuySuccessCat(int catNo)
		{
			BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Cat, catNo, 1, 0, true);
		}
	}
}

#endif
