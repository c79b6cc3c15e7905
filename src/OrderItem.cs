/*
 * Shows one animal order card. Init sets the cat's appearance from the order's animal id, the
 * localized request text and the accept button. ClickOrder records the order on the first click
 * and opens its details through orderManager. StartAnimation stamps the card, walks it 500 units
 * off over 2 seconds, lets orderManager.Init refill it, walks it back and then calls
 * EndReceiveAnimation.
 */
using UnityEngine;
using System.Collections;

public class OrderItem : MonoBehaviour {
	
	[HideInInspector]
	public OrderManager orderManager;

	public CatManager catManager;
	
	public UILabel hopeText;
	
	public UISprite buttonSprite;
	
	public UILabel buttonLabel;
	
	public Mst_Order mstOrder;
	
	public Animator completionMark;

	public UISprite noticeSprite;
	
	public bool flip;
	/// <summary>
	/// True once the order is accepted; it picks the button sprite and label.
	/// </summary>
	public bool exist;
	
	private float timer;
	
	private const float MovePosX = 500f;
	private const float MoveTime = 2f;
	
	private Vector3 defaultPos;

	public void Init (bool exist) {
		
		this.exist = exist;
			
		// exist is stored even with no order assigned, leaving the card's visuals untouched.
		if(mstOrder == null)return;
		
		catManager.catNo = mstOrder.from_animal_id;
		catManager.identityNo = -1;
		catManager.ChangeAtlas(catManager.catNo, catManager.identityNo);
		catManager.ChangeMotion(CatManager.MotionType.None);
		if(flip)catManager.SetDirection(UIBasicSprite.Flip.Horizontally);
		
		hopeText.text = LocalizationCustom.Get(mstOrder.hope_text, LocalizationCustom.LocalizeType.Normal);
		
		UpdateButton();
		SetNoticeSprite();
	}

	public void SetNoticeSprite(){

		if(noticeSprite != null){
			Tbl_User_Item userItem = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Order, mstOrder.id, 0);

			noticeSprite.gameObject.SetActive( AnimalOrderItem.CheckCompleteButNotSee(userItem) );
		}


	}

	public void UpdateButton(bool exist){
		this.exist = exist;
		UpdateButton();
	}
		
	private void UpdateButton(){
		buttonSprite.spriteName = exist ? "bt_2" : "bt_1";
		buttonLabel.text = exist ? LocalizationCustom.Get("692", LocalizationCustom.LocalizeType.Normal) : LocalizationCustom.Get("735", LocalizationCustom.LocalizeType.Normal);
	}
	
	public void ClickOrder () {
		
		if(mstOrder != null){
			// Only the first click records the order and flips the button; later clicks play
			// another sound, and both open the order detail.
			if(!exist){
				SaveData.instance.GetTutorialOrder (ORMAccess.CategoryType.Order, mstOrder.id);
				exist = true;
				UpdateButton();
				MainManager.instance.PlaySound(MainManager.SoundType.OrderRecieve);
			}
			else{
				MainManager.instance.PlaySound(MainManager.SoundType.OrderButton);
			}
			
			orderManager.OpenAnimalOrder (mstOrder, this);

			if(CityTutorial.SetData (CityTutorial.Place.AnimalOrderEnd, false)) {
				orderManager.SetAllOrderItemTutorial();
			}
			
		}
	}
	
	public void StartAnimation(){
		timer = 0f;
		
		defaultPos = gameObject.transform.localPosition;
		
		StartCoroutine (UpdateAnimation());
	}
	
	private IEnumerator UpdateAnimation () {
	
		MainManager.instance.PlaySound(MainManager.SoundType.OrderStamp1);
	
		completionMark.gameObject.SetActive(true);
		buttonSprite.gameObject.SetActive(false);
		catManager.iconFlag = true;
		catManager.ChangeMotion(CatManager.MotionType.Stroke);
		// The stamp and stroke motion hold for one second before the walk.
		yield return new WaitForSeconds(1f);
		
		catManager.ChangeMotion(CatManager.MotionType.Walk);
		catManager.SetDirection((flip) ? -1f : 1f);
		while(true){
			// rate is timer / 2 capped at 1: after 1 s the card is 250 units along, and the loop
			// ends on the frame it reaches the full 500.
			float rate = timer / MoveTime;
			if(rate > 1f)rate = 1f;
			gameObject.transform.localPosition = Vector3.Lerp(defaultPos, defaultPos + (Vector3.right * MovePosX * ((flip) ? -1f : 1f)), rate);
			
			timer += Time.deltaTime;
			
			if(rate >= 1f)break;
			
			yield return null;
		}
		
		completionMark.gameObject.SetActive(false);
		buttonSprite.gameObject.SetActive(true);
		
		// Reset so the return walk starts from the off-screen spot.
		timer = 0f;
		defaultPos = gameObject.transform.localPosition;
		
		bool newOrder = orderManager.Init (this);
		
		catManager.ChangeMotion(CatManager.MotionType.Walk);

		catManager.SetDirection((flip) ? 1f : -1f);
		while(true){
			float rate = timer / MoveTime;
			if(rate > 1f)rate = 1f;
			// Without a new order, the card snaps back to its start in one frame instead of
			// walking.
			if(!newOrder)rate = 1f;
			gameObject.transform.localPosition = Vector3.Lerp(defaultPos, defaultPos + (Vector3.left * MovePosX * ((flip) ? -1f : 1f)), rate);
			
			timer += Time.deltaTime;
				
			if(rate >= 1f)break;
			yield return null;
		}
		
		catManager.iconFlag = false;
		catManager.ChangeMotion(CatManager.MotionType.None);
		
		// Reached only after both walks finish.
		orderManager.EndReceiveAnimation ();
	}
}
