using System;
using System.Collections.Generic;

// The player's save record (SaveData.instance.data), kept as JSON in the data folder.
[Serializable]
public class UserData
{
	public string user_id = string.Empty;
	public string userName = string.Empty;
	// invite / registration id
	public string resisteredId = string.Empty;

	// player level and town
	public int level = 1;
	public int extension = 0;
	public int tutorial = 0;
	public int paper = 0;
	public int trainingExp = 0;
	public int favoriteAnimalId = 1;

	// money
	public int coinNum = 0;
	public int diamondPoint = 0;
	public int isPurchase = 0;
	public int itemPack = 0;

	// lives and stage items
	public int chancePoint = 5;
	// stages open to play: 35 at the start (the first unlock adds 25 from 35, later ones 15)
	public int playLockStage = 35;
	public int continuePoint = 0;
	public int eventContinueTicket = 0;
	public int hammerPoint = 0;
	public int rainbowPoint = 0;
	public int bombPoint = 0;
	public int crossPoint = 0;
	public int slowPoint = 0;
	public int movePlus = 0;
	public int shuffleNum = 0;
	public int addChance = 0;
	public List<int> stageStars = new List<int>();
	public StageStarsData stageStarsData = new StageStarsData();

	// capacities and tickets
	public int catCapacityCurrent = 0;
	public int catCapacityBuy = 0;
	public int babyCatCapacityCurrent = 0;
	public int dressCapacity = 1;
	public int collectionGachaTicket = 0;
	public int dressGachaTicket = 0;
	public int gachaFree = 0;
	public int couplingFree = 0;
	public int wheelGameReStartOne = 0;
	public int wheelGameSlow = 0;
	public int itemUseTotal = 0;
	public string collectionNum = string.Empty;

	// login and daily counters
	public int totalLoginDay = 0;
	public int totalLoginDayCat = 0;
	public int continueLoginTotal = 0;
	public int continueLoginTotalCat = 0;
	public int dailySupportNum = 0;
	public int supportNum = 0;
	public int facebookInviteNum = 0;
	public int friendStrokeGetNum = 0;
	public int raceDaily = 0;
	public int unityAdsDaily = 0;
	public bool inviteCodeFlag = false;
	public int dustNum = 0;
	public int harvestCount = 0;

	// timers (seconds, counted down by SaveData.Update)
	public float lifeVideoTimer = 0f;
	public float stageFreeTimer = 0f;
	public float strokeFreeTimer = 0f;
	public float couplingTimer = 0f;
	// seconds played (counted up)
	public float playTime = 0f;

	// emergency order
	public int emergencyOrderAnimalId = 0;
	public int emergencyOrderMstItemId1 = 0;
	public int emergencyOrderMstItemId2 = 0;
	public int emergencyOrderNeedNum1 = 0;
	public int emergencyOrderNeedNum2 = 0;
	public float emergencyOrderInTimer = 0f;
	public float emergencyOrderOutTimer = 0f;

	// town stock: [(int)MstItemCategory][item id - 1] = count (negative = new)
	public List<List<int>> itemCity = new List<List<int>>();
	// post office request slots
	public List<RequestItem.Data> requestItemList = new List<RequestItem.Data>();
	// sale countdowns
	public List<SaveData.SaleRestTime> saleRestTimeList = new List<SaveData.SaleRestTime>();
	// dress items: key "type_itemNo", value count (negative = worn)
	public Dictionary<string, int> dress = new Dictionary<string, int>();
	// cats' skill and stroke cool-times, cats coupling
	public List<CatCoolTime> skillCoolTimeList = new List<CatCoolTime>();
	public List<CatCoolTime> strokeCoolTimeList = new List<CatCoolTime>();
	public List<CouplingCat> couplingCatList = new List<CouplingCat>();
}
