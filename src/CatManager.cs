using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One animal on screen (town, cage, order slot or wheel game): plays its motions frame by
/// frame, faces left or right, can be held and stroked, and in the town eats the food it
/// touches.
/// </summary>
public class CatManager : MonoBehaviour
{
	/// <summary> Index into CatMotion, so the values run from 0 without gaps. </summary>
	public enum MotionType
	{
		None,
		Walk,
		Sleep,
		Stroke,
		GiveUp,
		Wheel,
	}

	/// <summary> One motion: frame interval, how long it plays and what follows it. </summary>
	[System.Serializable]
	public class MotionInfo
	{
		public float changeTime = 0.5f;							// コマ送りの間隔
		public float motionTime = 3.0f;							// モーションの長さ
		public MotionType nextMotionType = MotionType.None;		// 次のモーション
		public int frameNum = 2;								// コマ数
	}

	private const string AnimalSpritePath = "Sprite/Animal/";

	// 最後になでた動物 (なでる前は最初の動物)
	public static int StrokeAnimalId = 1;
	// 気持ちチェックの回数
	public static int CheckHaveItemCount = 0;

	public int catNo = 1;
	public int identityNo = 0;
	public float scale = 1.0f;
	public bool iconFlag = false;

	public SpriteRenderer catSprite;
	public GameObject icon;						// 気持ちアイコン（iconFlag で表示）
	public GameObject cityStrokeOk;				// 街で「なでられる」マーク
	public bool cityFlag = true;				// 街にいる（ChangeCatCage でケージ用になる）
	public bool catchFlag = false;				// つかまれている（なでられている）

	public MotionInfo[] CatMotion = new MotionInfo[]
	{
		new MotionInfo(){ changeTime = 0.5f, motionTime = 3.0f, nextMotionType = MotionType.None },		// None
		new MotionInfo(){ changeTime = 0.2f, motionTime = 3.0f, nextMotionType = MotionType.Walk },		// Walk
		new MotionInfo(){ changeTime = 0.8f, motionTime = 5.0f, nextMotionType = MotionType.Sleep },	// Sleep
		new MotionInfo(){ changeTime = 0.2f, motionTime = 2.0f, nextMotionType = MotionType.None },		// Stroke
		new MotionInfo(){ changeTime = 0.3f, motionTime = 2.0f, nextMotionType = MotionType.None },		// GiveUp
		new MotionInfo(){ changeTime = 0.1f, motionTime = 3.0f, nextMotionType = MotionType.Wheel },	// Wheel
	};

	public float changeTimer = 0.0f;
	public MotionType motionType = MotionType.None;

	private float motionTimer = 0.0f;
	private int frame = 0;
	private bool reverce = false;
	private List<FurnitureManager> cityFoodList = new List<FurnitureManager>();

	/// <summary> NGUI sprite name of an animal's face, e.g. "chara_3_1". </summary>
	public static string GetImageNameNGUI(int catNo)
	{
		return "chara_" + catNo + "_1";
	}

	void Start()
	{
		UpdateSprite();
		UpdateDirection();
	}

	void Update()
	{
		if (icon != null)
		{
			icon.SetActive(iconFlag);
		}

		UpdateMotion();
		UpdateCityFood();
	}

	/// <summary> コマ送りとモーションの切り替え </summary>
	private void UpdateMotion()
	{
		MotionInfo info = CatMotion[(int)motionType];

		changeTimer += Time.deltaTime;
		if (changeTimer >= info.changeTime)
		{
			changeTimer = 0.0f;
			frame++;
			if (frame >= info.frameNum)
			{
				frame = 0;
			}
			UpdateSprite();
		}

		motionTimer += Time.deltaTime;
		if (motionTimer >= info.motionTime)
		{
			motionTimer = 0.0f;
			ChangeMotion(info.nextMotionType);
		}
	}

	/// <summary> 街で触れている餌を食べる </summary>
	private void UpdateCityFood()
	{
		if (!cityFlag || catchFlag || cityFoodList.Count <= 0)
		{
			return;
		}

		FurnitureManager food = cityFoodList[0];
		cityFoodList.RemoveAt(0);
		if (food != null)
		{
			food.EatCityFood();
		}
	}

	/// <summary> Switches to another motion from its first frame; the same motion keeps playing. </summary>
	public void ChangeMotion(MotionType motionType)
	{
		if (this.motionType == motionType)
		{
			return;
		}

		this.motionType = motionType;
		changeTimer = 0.0f;
		motionTimer = 0.0f;
		frame = 0;
		UpdateSprite();
	}

	/// <summary> 表示する動物を変える </summary>
	public void ChangeAtlas(int catNo, int identityNo)
	{
		this.catNo = catNo;
		this.identityNo = identityNo;
		UpdateSprite();
	}

	/// <summary> e.g. "Sprite/Animal/chara_3_walk_2" for frame 2 of animal 3 walking. </summary>
	private string GetSpriteName()
	{
		return AnimalSpritePath + "chara_" + catNo + "_" + motionType.ToString().ToLower() + "_" + (frame + 1);
	}

	private void UpdateSprite()
	{
		catSprite.sprite = Resources.Load(GetSpriteName(), typeof(Sprite)) as Sprite;
	}

	/// <summary> A negative direction faces the other way. </summary>
	public void SetDirection(float direction)
	{
		SetReverce(direction < 0);
	}

	public void SetDirection(UIBasicSprite.Flip flip)
	{
		SetDirection(flip == UIBasicSprite.Flip.Horizontally ? -1f : 1f);
	}

	public void SetReverce(bool reverce)
	{
		this.reverce = reverce;
		UpdateDirection();
	}

	public bool GetReverce()
	{
		return reverce;
	}

	private void UpdateDirection()
	{
		Vector3 scl = catSprite.transform.localScale;
		scl.x = Mathf.Abs(scl.x) * (reverce ? -1f : 1f);
		catSprite.transform.localScale = scl;
	}

	/// <summary> 大きさを scale に戻す </summary>
	public void SetDefaultScale()
	{
		transform.localScale = Vector3.one * scale;
	}

	/// <summary> ケージ用にする（街の動作をしない） </summary>
	public void ChangeCatCage()
	{
		cityFlag = false;
		cityFoodList.Clear();
		CityStrokeOkActiveFalse();
		SetDefaultScale();
	}

	/// <summary> 回し車に乗せる（false で降ろす） </summary>
	public void SetWheel(WheelManager wheelManager, bool flag)
	{
		wheelManager.useFlag = flag;
		ChangeMotion(flag ? MotionType.Wheel : MotionType.None);
	}

	/// <summary> 回し車から落ちる </summary>
	public void SetGiveUp(WheelManager wheelManager)
	{
		wheelManager.useFlag = false;
		ChangeMotion(MotionType.GiveUp);
	}

	public void CityStrokeOkActiveFalse()
	{
		if (cityStrokeOk != null)
		{
			cityStrokeOk.SetActive(false);
		}
	}

	public void AddCityFoodList(FurnitureManager furnitureManager)
	{
		if (!cityFoodList.Contains(furnitureManager))
		{
			cityFoodList.Add(furnitureManager);
		}
	}

	public void RemoveCityFoodList(FurnitureManager furnitureManager)
	{
		cityFoodList.Remove(furnitureManager);
	}

	/// <summary> Moves the animal by the offset a building pushed its collider. </summary>
	public void CollisionBuilding(Vector3 offset)
	{
		transform.localPosition += offset;
	}

	/// <summary> つかむ（なでる） </summary>
	private void TouchEventDown()
	{
		catchFlag = true;
		StrokeAnimalId = catNo;
		ChangeMotion(MotionType.Stroke);
	}

	private void TouchEventUp()
	{
		catchFlag = false;
		ChangeMotion(MotionType.None);
	}
}
