using UnityEngine;

/// <summary>
/// Fills a level meter from stars earned since the current level, animating additions over
/// RatioFrame frames and rolling over past 1.
/// </summary>
public class LevelMeter : MonoBehaviour {

	private const int RatioFrame = 45;

	public UILabel levelNumLabel;

	public UILabel levelMaxLabel;

	public UISprite levelMeter;

	public ParticleSystem heartParticle;

	public Cross.CallMethod callMethod;

	public bool notStart = false;

	public bool maxStart = false;

	private float ratio = 0;
	private float ratioPlus;

	private float ratioSpeed = 0;

	private int haveStar = -1;
	private int haveStarPlus = -1;
	private int needStar = -1;

	// Use this for initialization
	private void Start () {

		// Hidden in visit mode; Init can still run unless notStart is set.
		if(VisitManager.VisitMode)	gameObject.SetActive(false);

		if(notStart)	return;

		Init();
	}

	public void Init(){

		levelNumLabel.text = SaveData.instance.data.level.ToString();
	
		ratio = 0;

		maxStart = SaveData.instance.levelMax;

		if(SaveData.instance.levelMax){
			levelMeter.fillAmount = 1;
			levelMaxLabel.gameObject.SetActive(true);
			levelMaxLabel.text = "MAX";
		}

		else{

			if(SaveData.instance.currentLevel != null && SaveData.instance.nextLevel != null){
				// Stars are counted relative to the current level, e.g. 30 total, current level
				// 20, next 40 gives 10/20 = 0.5 fill.
				haveStar = WorldManager.getStageStarsNumAll() - SaveData.instance.currentLevel.star;
				needStar = SaveData.instance.nextLevel.star - SaveData.instance.currentLevel.star;

				haveStarPlus = haveStar;

				if(needStar > 0)	ratio = (float) haveStar / (float) needStar;
			}

			levelMeter.fillAmount = ratio;

			levelMaxLabel.text = "";

		}

		ratioPlus = ratio;

	}

	// Update is called once per frame
	private void Update () {
		// Animates only while the shown ratio has not reached the target.
		if(ratio != ratioPlus){
			ratio += ratioSpeed;

			if(ratio >= 1f){
				// Crossing a full meter wraps both the shown and target ratio down by 1, and the
				// stars toward the target by one level's worth, so a target of 1.3 ends at 0.3 on
				// the next level and later additions start from there.
				ratio -= 1f;

				ratioPlus -= 1f;

				haveStarPlus -= needStar;

				levelNumLabel.text = SaveData.instance.data.level.ToString();

				heartParticle.gameObject.SetActive(true);

				heartParticle.Play();

				// Stops animating once the maximum level is reached; Init resets the meter to
				// full.
				if(LevelMaxCheck())	return;

			}

			if(ratio >= ratioPlus){
				ratio = ratioPlus;

				if(callMethod != null)	callMethod.Call();
			}

			levelMeter.fillAmount = ratio;

			
		}
	}

	private bool LevelMaxCheck(){
	
		if(SaveData.instance.levelMax){
			Init();
			if(callMethod != null)	callMethod.Call();
			return true;
		}

		return false;
	}

	public void AddHaveStar(int add){

		if(maxStart){
			if(LevelMaxCheck())	return;
		}
		else{
			
			haveStarPlus += add;
			// needStar stays -1 when level data is missing, which makes the target negative.
			ratioPlus = (float) haveStarPlus / (float) needStar;

			// Spreads the change over 45 frames, e.g. 0.2 to 0.65 moves 0.01 per frame.
			ratioSpeed = (ratioPlus - ratio) / RatioFrame;

		}
	}

}
