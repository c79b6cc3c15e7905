/*
 * Runs a city post office screen that talks to a server through Cross.JsonManager. Players fill
 * numbered request slots with fruit, vegetables or recipe items and post them, take on requests
 * the server lists with a user name, collect items delivered for their own requests, and read
 * thank-you letters that pay out coins and diamonds. Each server call has its own bool, so a
 * second call is ignored until the first succeeds or fails, and each failure callback only clears
 * that bool. Replies from the post, request and letter checks all overwrite one shared checkList,
 * which Update reads every frame to drive the notification flag and letter button. Item rows are
 * cloned from hidden templates under the same parent and destroyed before each rebuild, and slot
 * contents and timers are written through SaveData.
 */
using UnityEngine;
using System.Collections.Generic;


public class PostManager : MonoBehaviour {

	/// <summary>
	/// Form field keys for server calls; in each JsonManager.Create argument list, a key is
	/// followed by its value.
	/// </summary>
	const string PostDeviceId = "deviceId";
	const string PostMstId = "mstId";
	const string PostSlotId = "slotId";
	const string PostFruit = "fruit";
	const string PostVegetables = "vegetables";
	const string PostFood = "food";
	const string PostRequestId = "requestId";
	const string PostIconId = "iconId";

    /// <summary>
    /// Spacing for rows built by Create. Material rows use a five-column grid with cells 90 units
    /// apart each way, and recipe rows stack in one column 125 units apart.
    /// </summary>
    const float materialDistanceX = 90;
    const float materialDistanceY = 90;
    const float recipeDistanceY = 125;
    /// <summary>
    /// Seconds written into a slot through the float overload of SetRequestItemData once the server
    /// accepts a request; OpenRequestGetItemWindow writes 0f back when the delivery arrives.
    /// </summary>
    const float requestTime = 21600;


    [SerializeField] MessageWindow postmanWindow;
    [SerializeField] MessageWindow requestWindow;
    [SerializeField] List<RequestItem> requestItemList = new List<RequestItem>();
    /// <summary>
    /// Slot currently chosen in the request window; Reset sets it to null, and Request does nothing
    /// while it is null.
    /// </summary>
    RequestItem currentRequestItem;
    [SerializeField] GameObject materialBox;
    [SerializeField] GameObject recipeBox;
    [SerializeField] List<RequestBoxItem> requestBoxItemList = new List<RequestBoxItem>();
    [SerializeField] List<RequestBoxItem> requestBoxRecipeList = new List<RequestBoxItem>();
    /// <summary>
    /// Hidden templates that Create clones for material and recipe rows.
    /// </summary>
    [SerializeField] RequestBoxItem requestBoxItem;
    [SerializeField] RequestBoxItem requestBoxRecipe;
    /// <summary>
    /// Scratch vector that Create reuses for each clone's position.
    /// </summary>
    Vector3 pos;
    /// <summary>
    /// True while an InsertRequest call is in flight.
    /// </summary>
    bool request;




    [SerializeField] MessageWindow receiveRequestWindow;
    [SerializeField] MessageWindow receiveRequestOkWindow;
    [SerializeField] MessageWindow receiveRequestNoItemWindow;
    [SerializeField] MessageWindow receiveRequestNoRequestWindow;
    [SerializeField] MessageWindow receiveRequestSuccessWindow;
    [SerializeField] ReceiveItem receiveItemBase;
    List<ReceiveItem> receiveItemList = new List<ReceiveItem>();
    [SerializeField] UILabel receiveRequestOkTitle;
    [SerializeField] UISprite receiveRequestItemIcon;
    [SerializeField] UILabel receiveRequestItemNum;
    ReceiveItem currentReceiveItem;
    /// <summary>
    /// In-flight flags for the GetRequestList and ExecuteRequest calls.
    /// </summary>
    bool receiveRequest;
    bool recieveOk;

    /// <summary>
    /// One request or letter entry from a server reply. The server sends mstId, and Convert derives
    /// category and itemId from it.
    /// </summary>
    [System.Serializable]
    public class ReceiveData {
        public int requestId;
        public int mstId;
        public ORMAccessMst.MstItemCategory category;
        public int itemId;
        public int slotId;
        public int diamond;
        public int coin;
        public string userName;
        public int iconId = 1;

        /// <summary>
        /// Looks up the master item by mstId and copies its category and item id; if no master item
        /// matches, both fields keep their previous values.
        /// </summary>
        public void Convert() {
            Mst_Item item = SaveData.instance.GetMstItem(mstId);
            if (item != null) {
                category = (ORMAccessMst.MstItemCategory)item.category;
                itemId = item.item_id;
            }
        }

        public int GetCoinNum() {
            return coin;
        }
    }
    [System.Serializable]
    public class CheckList {
        public List<ReceiveData> request;
        public List<ReceiveData> letter;
        public int result;
    }

    [SerializeField] GameObject flagObject;
    [SerializeField] GameObject letterButton;
    List<ReceiveData> receiveDataList = new List<ReceiveData>();





    [SerializeField] MessageWindow requestGetItemWindow;
    [SerializeField] UIPanel requestGetItemPanel;
    [SerializeField] UIScrollView requestGetItemScrollView;
    [SerializeField] RequestGetItem requestGetItemBase;
    /// <summary>
    /// Vertical gap between receive rows: row i sits i * 110 below the template.
    /// </summary>
    const float ReceiveDiffPosY = 110f;
    const float RequestGetItemStartPosX = -240f;
    const float RequestGetItemDiffPosX = 160f;
    [SerializeField] List<RequestGetItem> requestGetItemList = new List<RequestGetItem>();
    [SerializeField] List<ReceiveData> requestGetItemDataList = new List<ReceiveData>();
    /// <summary>
    /// Last reply from CheckPost, CheckRequest or CheckLetter; each success replaces it whole, so
    /// the flag reflects whichever reply came last.
    /// </summary>
    CheckList checkList;
    bool checkPost;
    bool checkRequest;


    [SerializeField] MessageWindow thankYouWindow;
    [SerializeField] UIPanel thankYouScrollPanel;
    [SerializeField] UIScrollView thankYouScrollView;
    [SerializeField] UILabel dearText;
    [SerializeField] UILabel signatureText;
    [SerializeField] UILabel coinNum;
    [SerializeField] GameObject diamondObject;
    [SerializeField] UILabel diamondNum;
    bool checkLetter;


    /// <summary>
    /// Fetches pending requests and letters once, so the flag can show before the player opens the
    /// post.
    /// </summary>
    void Start() {
        CheckPost();
    }

    /// <summary>
    /// Runs every frame, so the flag and letter button follow checkList as soon as a reply lands or
    /// a list is emptied.
    /// </summary>
    void Update() {
        UpdateFlagObject();
    }

    /// <summary>
    /// First asks the server for delivered requests; when that reply arrives it may open the
    /// collection window over the postman window. Also sends the player's favourite animal id as
    /// their icon.
    /// </summary>
    public void Click() {
		CheckRequest ();
        postmanWindow.openFlag = true;
        CityTutorial.OpenPaperTutorialStatic(CityTutorial.PaperTutorialType.Post);
        SetIconId();
    }

    /// <summary>
    /// Each slot's Init receives the lock state returned by the previous slot and returns its own,
    /// so the state passes down the list in order; a null slot is skipped and the chain continues
    /// past it. Reset then clears any earlier selection.
    /// </summary>
    public void OpenRequestWindow() {
        bool prevLockFlag = false;
        for (int i = 0, max = requestItemList.Count; i < max; i++) {
            if (requestItemList[i] == null)
                continue;
            prevLockFlag = requestItemList[i].Init(this, i, prevLockFlag);
        }
        requestWindow.openFlag = true;
        Reset();
    }

    public void Select(RequestItem requestItem) {
        currentRequestItem = requestItem;
        SelectCheck();
        // Slots with an even index take fruit and vegetables, and odd ones take recipes. For
        // example, index 2 shows the material box and index 3 the recipe box.
        bool material = currentRequestItem.index % 2 == 0;
        materialBox.SetActive(material);
        recipeBox.SetActive(!material);
        if (material) {
            // Old rows are destroyed before the rebuild, so repeated selections do not stack
            // duplicate rows.
            for (int i = 0, max = requestBoxItemList.Count; i < max; i++) {
                if (requestBoxItemList[i] == null)
                    continue;
                Destroy(requestBoxItemList[i].gameObject);
            }
            requestBoxItemList.Clear();
            // count is shared by ref across both Create calls, so vegetables continue the grid
            // after the last fruit instead of overlapping it.
            int count = 0;
            Create(requestBoxItemList, requestBoxItem, ORMAccessMst.MstItemCategory.fruit, true, ref count);
            Create(requestBoxItemList, requestBoxItem, ORMAccessMst.MstItemCategory.vegetables, true, ref count);

        }
        else {
            for (int i = 0, max = requestBoxRecipeList.Count; i < max; i++) {
                if (requestBoxRecipeList[i] == null)
                    continue;
                Destroy(requestBoxRecipeList[i].gameObject);
            }
            requestBoxRecipeList.Clear();
            int count = 0;
            Create(requestBoxRecipeList, requestBoxRecipe, ORMAccessMst.MstItemCategory.recipe, false, ref count);
        }
    }

    void SelectCheck() {
        for (int i = 0, max = requestItemList.Count; i < max; i++) {
            if (requestItemList[i] == null)
                continue;
            requestItemList[i].SelectCheck(currentRequestItem);
        }
    }

    /// <summary>
    /// Adds one row for each non-zero entry in the category's city list, skipping entries with no
    /// master item, then hides the template. Positions come from itemCount, which counts only rows
    /// actually created.
    /// </summary>
    void Create(List<RequestBoxItem> requestBoxItemList, RequestBoxItem requestBoxItem, ORMAccessMst.MstItemCategory category, bool material, ref int itemCount) {
        List<int> postList = SaveData.instance.GetItemCityList(category);
        RequestBoxItem boxItem = null;
        Mst_Item item = null;
        for (int i = 0, max = postList.Count; i < max; i++) {
            if (postList[i] == 0)
                continue;
            // Recipe items are looked up under the food category rather than the recipe category
            // itself. Slot i of the city list maps to item id i + 1, and slots holding 0 are
            // skipped.
            item = SaveData.instance.GetMstItem(category == ORMAccessMst.MstItemCategory.recipe ? ORMAccessMst.MstItemCategory.food : category, i + 1);
            if (item == null)
                continue;
            boxItem = Instantiate(requestBoxItem);
            boxItem.transform.parent = requestBoxItem.transform.parent;
            boxItem.transform.localScale = requestBoxItem.transform.localScale;
            boxItem.transform.localEulerAngles = requestBoxItem.transform.localEulerAngles;
            pos = requestBoxItem.transform.localPosition;
            // Material rows fill a five-column grid. itemCount 7 gives x += (7 % 5) * 90 = 180 and
            // y -= (7 / 5) * 90 = 90, which is the third cell of the second row. Recipe rows only
            // move down, 125 per row.
            if (material) {
                pos.x += itemCount % 5 * materialDistanceX;
                pos.y -= itemCount / 5 * materialDistanceY;
            }
            else {
                pos.y -= itemCount * recipeDistanceY;
            }
            boxItem.transform.localPosition = pos;
            boxItem.Init(this, item, material);
            boxItem.gameObject.SetActive(true);
            requestBoxItemList.Add(boxItem);
            itemCount++;
        }
        requestBoxItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the chosen master item's id in the save slot at the current slot's index, then
    /// updates that slot's display. A slot must already be selected.
    /// </summary>
    public void SetRequestItem(Mst_Item mstItem) {
        SaveData.instance.SetRequestItemData(currentRequestItem.index, mstItem.id);
        currentRequestItem.SetItem(mstItem.id);
    }

	public void Request() {
		// Skips when a call is already in flight, no slot is selected, the slot holds no item (id
		// 0 or less), or its sprite is hidden. The slot is captured in a local, so the success
		// handler updates that slot even if the selection changes before the reply.
		if (this.request || this.currentRequestItem == null || this.currentRequestItem.GetMstId () <= 0 || !this.currentRequestItem.GetSpriteActive ()) {
			return;
		}
		this.request = true;
		RequestItem requestItem = this.currentRequestItem;
		Cross.JsonOperation joRequest = Cross.JsonManager.Create (
			ObveZa.MonoBehaviour.WWW.Json.URL.InsertRequest,
			(jo) => {
				this.RequestSuccess (jo, requestItem);
			},
			(jo) => {
				this.request = false;
			},
			null,
			PostDeviceId, Global.deviceId, PostMstId, this.currentRequestItem.GetMstId (), 
			PostSlotId, this.currentRequestItem.GetSlotId ());
		joRequest.Start ();
	}

	void RequestSuccess(Cross.JsonOperation jo, RequestItem requestItem) {
		this.request = false;
        // This overload takes a float, so it writes the 21600-second wait into the slot that was
        // sent rather than an item id. 21600 s is six hours.
        SaveData.instance.SetRequestItemData(requestItem.index, requestTime);
        Reset();
	}

    /// <summary>
    /// Clears the selection before SelectCheck, so each slot is compared against null, and hides
    /// both item boxes; Request and OpenRequestWindow use this to leave no slot chosen.
    /// </summary>
    public void Reset() {
        currentRequestItem = null;
        SelectCheck();
        materialBox.SetActive(false);
        recipeBox.SetActive(false);
    }



    /// <summary>
    /// Sends the device id along with the player's city stock of fruit, vegetables and food as sort
    /// strings. The list comes back in LoadReceiveRequestSuccess, which opens the window.
    /// </summary>
    void OpenReceiveRequestWindow() {
		if (this.receiveRequest) {
			return;
		}
		this.receiveRequest = true;
		Cross.JsonOperation jo = Cross.JsonManager.Create (
			ObveZa.MonoBehaviour.WWW.Json.URL.GetRequestList,
			(r) => {
				LoadReceiveRequestSuccess(r);
			},
			(r) => {
				receiveRequest = false;
			},
			null,
			PostDeviceId, Global.deviceId, PostFruit, SaveData.instance.GetItemCitywSortString(ORMAccessMst.MstItemCategory.fruit), 
			PostVegetables, SaveData.instance.GetItemCitywSortString(ORMAccessMst.MstItemCategory.vegetables), PostFood, SaveData.instance.GetItemCitywSortString(ORMAccessMst.MstItemCategory.food));
		jo.Start ();
    }

	/// <summary>
	/// Old rows are destroyed first. The window opens even when the reply is null or holds no
	/// requests, and then it is empty. Row i sits i * 110 below the template, and i also counts
	/// skipped null entries.
	/// </summary>
	void LoadReceiveRequestSuccess(Cross.JsonOperation jo) {
		this.receiveRequest = false;
		CheckList checkList = jo.GetJson<CheckList> ();
        for (int i = 0, max = receiveItemList.Count; i < max; i++) {
            if (receiveItemList[i] == null)
                continue;
            Destroy(receiveItemList[i].gameObject);
        }
        receiveItemList.Clear();

		if (checkList != null && checkList.request != null && checkList.request.Count > 0) {
			ReceiveItem receiveItem = null;
			for (int i = 0, max = checkList.request.Count; i < max; i++) {
				if (checkList.request [i] == null) {
					continue;
				}
				checkList.request [i].Convert ();
				receiveItem = Instantiate (receiveItemBase);
				receiveItem.transform.parent = receiveItemBase.transform.parent;
				receiveItem.transform.localPosition = receiveItemBase.transform.localPosition + Vector3.down * i * ReceiveDiffPosY;
				receiveItem.transform.localScale = receiveItemBase.transform.localScale;
				receiveItem.transform.localEulerAngles = receiveItemBase.transform.localEulerAngles;
				receiveItem.Init (this, checkList.request [i]);
				receiveItem.gameObject.SetActive (true);
				receiveItemList.Add (receiveItem);
			}
		}
		receiveItemBase.gameObject.SetActive (false);
		receiveRequestWindow.openFlag = true;
    }

    /// <summary>
    /// Receives how many of the requested item the player holds. With 0 or fewer, only the no-item
    /// window opens and currentReceiveItem stays as it was. Otherwise the row is kept for
    /// ReceiveOK, and the confirm window shows a localized title around the user name, the item
    /// sprite and the count.
    /// </summary>
    public void CheckReceiveRequest(ReceiveItem receiveItem, string userName, string itemName, int itemNum) {
        if (itemNum <= 0) {
            receiveRequestNoItemWindow.openFlag = true;
            return;
        }
        currentReceiveItem = receiveItem;
        receiveRequestOkTitle.text = LocalizationCustom.Get("775", LocalizationCustom.LocalizeType.Normal) + userName + LocalizationCustom.Get("776", LocalizationCustom.LocalizeType.Normal);
        receiveRequestItemIcon.spriteName = itemName;
        receiveRequestItemNum.text = itemNum.ToString();
        receiveRequestOkWindow.openFlag = true;
    }

	/// <summary>
	/// Sends the chosen row's request id. Ignored while a call is in flight or when no row has been
	/// confirmed through CheckReceiveRequest.
	/// </summary>
	public void ReceiveOK() {
		if (this.recieveOk || this.currentReceiveItem == null) {
			return;
		}
		this.recieveOk = true;
		Cross.JsonOperation jo = Cross.JsonManager.Create (
			ObveZa.MonoBehaviour.WWW.Json.URL.ExecuteRequest,
			(r) => {
				ReceiveOKSuccess(r);
			},
			(r) => {
				recieveOk = false;
			},
			null,
			PostDeviceId, Global.deviceId, PostRequestId, this.currentReceiveItem.GetRequestId ().ToString ());
		jo.Start ();
	}

	void ReceiveOKSuccess(Cross.JsonOperation jo) {
		this.recieveOk = false;
		CheckList result = jo.GetJson<CheckList> ();
		// Result 0 opens the no-request window, and 1 marks the row received and opens the success
		// window. Any other value opens nothing, and recieveOk is already cleared in every case.
		if (result.result == 0) {
			receiveRequestNoRequestWindow.openFlag = true;
		} else if (result.result == 1) {
			currentReceiveItem.ReceiveSuccess ();
			receiveRequestSuccessWindow.openFlag = true;
		}
	}

    /// <summary>
    /// Removes the row for currentReceiveItem and moves each other row to its index. After a
    /// removal the loop steps back one index and shrinks max, so the next row is not skipped. With
    /// rows 0, 1 and 2, removing row 1 makes the old row 2 index 1, and it moves up to 110 below
    /// the template.
    /// </summary>
    public void CloseReceiveRequest() {
        receiveRequestSuccessWindow.openFlag = false;
        receiveRequestOkWindow.openFlag = false;
        receiveRequestNoRequestWindow.openFlag = false;
        for (int i = 0, max = receiveItemList.Count; i < max; i++) {
            if (receiveItemList[i] == null)
                continue;
            if (receiveItemList[i] == currentReceiveItem) {
                Destroy(receiveItemList[i].gameObject);
                receiveItemList.RemoveAt(i);
                i--;
                max--;
            }
            else {
                receiveItemList[i].transform.localPosition = receiveItemBase.transform.localPosition + Vector3.down * i * ReceiveDiffPosY;
            }
        }
        currentReceiveItem = null;
    }



	void CheckPost() {
		if (this.checkPost) {
			return;
		}
		this.checkPost = true;
		Cross.JsonOperation jo = Cross.JsonManager.Create (
			                        ObveZa.MonoBehaviour.WWW.Json.URL.CheckPost,
			(r) => {
				this.CheckPostSuccess(r);
			},
			(r) => {
				this.checkPost = false;
			},
			null,
			PostDeviceId, Global.deviceId);
		jo.Start ();
	}

	/// <summary>
	/// Only stores the reply; UpdateFlagObject picks it up on the next frame.
	/// </summary>
	void CheckPostSuccess(Cross.JsonOperation jo) {
		this.checkPost = false;
		checkList = jo.GetJson<CheckList>();
	}

    void UpdateFlagObject() {
        // The flag shows when the last reply held any request or letter, and also whenever the
        // post paper tutorial flag is unset. The letter button depends on letters alone.
        bool flag = (checkList != null && ((checkList.request != null && checkList.request.Count > 0) || (checkList.letter != null && checkList.letter.Count > 0)));
        if (!CityTutorial.GetPaperFlag(CityTutorial.PaperTutorialType.Post))
            flag = true;
        flagObject.SetActive(flag);
        letterButton.SetActive(checkList != null && checkList.letter != null && checkList.letter.Count > 0);
    }



	/// <summary>
	/// Sends only the device id. On success the reply replaces checkList, and the collection window
	/// is built from its requests.
	/// </summary>
	void CheckRequest() {
		if (checkRequest) {
			return;
		}
		checkRequest = true;

		Cross.JsonOperation jo = Cross.JsonManager.Create (
			ObveZa.MonoBehaviour.WWW.Json.URL.CheckRequest,
			(r) => {
				this.CheckRequestSuccess (r);
			},
			(r) => {
				checkRequest = false;
			},
			null,
			PostDeviceId, Global.deviceId);
		jo.Start ();
	}

	void CheckRequestSuccess(Cross.JsonOperation jo) {
		this.checkRequest = false;
		checkList = jo.GetJson<CheckList>();
        OpenRequestGetItemWindow();
    }

    /// <summary>
    /// Does nothing unless checkList holds requests. Each request gets a row and has its slot
    /// emptied. Then both save stores are written, and the request list is replaced by an empty
    /// one, so the flag drops and the same items are not handled again.
    /// </summary>
    public void OpenRequestGetItemWindow() {
		if (checkList != null && checkList.request != null && checkList.request.Count > 0) {
            for (int i = 0, max = requestGetItemList.Count; i < max; i++) {
                if (requestGetItemList[i] == null)
                    continue;
                Destroy(requestGetItemList[i].gameObject);
            }
            requestGetItemList.Clear();
            // The scroll panel is moved back to its start, and scrolling is turned on only for
            // three or more requests.
            requestGetItemPanel.transform.localPosition = Vector3.zero;
            requestGetItemPanel.clipOffset = Vector2.zero;
            requestGetItemScrollView.enabled = checkList.request.Count > 2;
            RequestGetItem requestGetItem = null;
            Vector3 pos;
            for (int i = 0, max = checkList.request.Count; i < max; i++) {
                if (checkList.request[i] == null) {
                    continue;
                }
                checkList.request[i].Convert();
                requestGetItem = Instantiate(requestGetItemBase);
                requestGetItem.transform.parent = requestGetItemBase.transform.parent;
                requestGetItem.transform.localScale = requestGetItemBase.transform.localScale;
                requestGetItem.transform.localEulerAngles = requestGetItemBase.transform.localEulerAngles;
                pos = requestGetItemBase.transform.localPosition;
                // With one or two rows, the first row is placed so the rows centre on 0: one row
                // sits at x = 0, and two sit at -80 and -80 + 160 = 80. With more rows, the first
                // takes the template's x, and each next row is 160 to the right.
                if (max <= 2) {
                    pos.x = -80 * (max - 1);
                }
                requestGetItem.transform.localPosition = pos + Vector3.right * i * RequestGetItemDiffPosX;
                requestGetItem.Init(checkList.request[i]);
                requestGetItem.gameObject.SetActive(true);
                requestGetItemList.Add(requestGetItem);

                // slotId - 1 is the save index, so slotId 3 clears slot 2. The int overload resets
                // the stored item id and the float overload the wait time.
                SaveData.instance.SetRequestItemData(checkList.request[i].slotId-1, 0);
                SaveData.instance.SetRequestItemData(checkList.request[i].slotId - 1, 0f);
            }
            requestGetItemBase.gameObject.SetActive(false);
            requestGetItemWindow.openFlag = true;
            SaveData.instance.Save();
            SaveData.instance.SaveRequestItemData();
            checkList.request = new List<ReceiveData>();
        }
    }



    /// <summary>
    /// Fetches letters; the window opens only in CheckLetterSuccess, and only if the reply holds
    /// any letter.
    /// </summary>
    void OpenThankYouWindow() {
		if (this.checkLetter) {
			return;
		}
		this.checkLetter = true;

		Cross.JsonOperation jo = Cross.JsonManager.Create (
			                         ObveZa.MonoBehaviour.WWW.Json.URL.CheckLetter,
			(r) => {
				this.CheckLetterSuccess (r);
			},
			(r) => {
				checkLetter = false;
			},
			null,
			PostDeviceId, Global.deviceId);
		jo.Start ();
    }

	void CheckLetterSuccess(Cross.JsonOperation jo) {
		this.checkLetter = false;
		checkList = jo.GetJson<CheckList>();

		if (checkList != null && checkList.letter != null && checkList.letter.Count > 0) {
            dearText.text = LocalizationCustom.Get("767", LocalizationCustom.LocalizeType.Normal) + SaveData.instance.data.userName + LocalizationCustom.Get("768", LocalizationCustom.LocalizeType.Normal);
            thankYouScrollPanel.transform.localPosition = Vector3.zero;
            thankYouScrollPanel.clipOffset = Vector2.zero;
            thankYouScrollView.enabled = checkList.letter.Count > 2;
            // Coins and diamonds from all letters are summed and credited to the save data at
            // once. For example, letters paying 10 and 5 coins show x15 and add 15. Diamonds are
            // shown and credited only when their sum is above 0. Sender names are joined with ", "
            // and followed by a localized suffix.
            int coin = 0;
            int diamond = 0;
            string signature = string.Empty;
            for (int i = 0, max = checkList.letter.Count; i < max; i++) {
                if (checkList.letter[i] == null) {
                    continue;
                }
                if (i != 0) {
                    signature += ", ";
                }
                checkList.letter[i].Convert();
                coin += checkList.letter[i].GetCoinNum();
                diamond += checkList.letter[i].diamond;
                signature += checkList.letter[i].userName;
            }
            signature += LocalizationCustom.Get("770", LocalizationCustom.LocalizeType.Normal);
            coinNum.text = "x" + coin;
            SaveData.instance.data.coinNum += coin;
            bool diamondF = diamond > 0;
            diamondObject.SetActive(diamondF);
            if (diamondF) {
                diamondNum.text = "x" + diamond;
                SaveData.instance.data.diamondPoint += diamond;
            }
            signatureText.text = signature;
            thankYouWindow.openFlag = true;
            SaveData.instance.Save();
            // Emptying the letter list hides the letter button on the next frame.
            checkList.letter = new List<ReceiveData>();
        }
    }


	/// <summary>
	/// True while a SetIconId call is in flight.
	/// </summary>
	bool setIconId;
	/// <summary>
	/// Sends favoriteAnimalId as the icon id. Both callbacks only clear the flag, so the reply is
	/// never read.
	/// </summary>
	void SetIconId() {
		if (this.setIconId) {
			return;
		}
		this.setIconId = true;

		Cross.JsonOperation jo = Cross.JsonManager.Create (
			ObveZa.MonoBehaviour.WWW.Json.URL.SetIconId,
			(r) => {
				this.setIconId = false;
			},
			(r) => {
				this.setIconId = false;
			},
			null,
			PostDeviceId, Global.deviceId, PostIconId, SaveData.instance.data.favoriteAnimalId.ToString());
		jo.Start ();
	}
}
