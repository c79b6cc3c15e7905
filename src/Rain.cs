/// <summary>
/// Rain.
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class Rain : MonoBehaviour
{
	/// <summary>
	/// Template drop: it is hidden in Start, and each clone copies its parent, scale, rotation and
	/// base local position.
	/// </summary>
	[SerializeField] private RainDrop dropBase;
	
	private const int DefaultCreateNum = 10;
	
	private const float RangeX = 700;
	private const float RangeY = 100;

	private const float CreateTime = 0.02f;
	private float DropSpeed = 250;
	private float DropSpeedRange = 300;

	[SerializeField] private List<RainDrop> rainDropList = new List<RainDrop>();

	private float createTime;
	private float timer;
	private Vector3 pos;

	// Use this for initialization
	void Start () 
	{
		createTime 	= CreateTime;
		timer 		= 0;

		// A clone of an inactive template is also inactive, which is why Copy activates each clone
		// itself.
		dropBase.gameObject.SetActive(false);

		for(int i = 0; i < DefaultCreateNum; ++i)
		{
			Copy();
		}
	}

	/// <summary>
	/// Destroys every spawned drop and empties the list. Start does not run again on re-enable, so
	/// the ten initial drops are not rebuilt, though Update keeps spawning.
	/// </summary>
	void OnDisable()
	{
		for(int i = 0, max = rainDropList.Count; i < max; ++i)
		{
			if(rainDropList[i] == null) continue;
			Destroy(rainDropList[i].gameObject);
		}

		rainDropList.Clear();
	}

	// Update is called once per frame
	void Update () 
	{
		// Walks backwards so that RemoveAt(i) does not shift an unvisited element into index i.
		for(int i = rainDropList.Count - 1; i >= 0; --i)
		{
			if(rainDropList[i] == null) continue;
			
			rainDropList[i].transform.localPosition += Vector3.down * rainDropList[i].speed * Time.deltaTime;
			if(rainDropList[i].transform.localPosition.y < -250)
			{
				Destroy(rainDropList[i].gameObject);
				rainDropList.RemoveAt(i);
			}
		}

		timer += Time.deltaTime;

		// Spawns at most one drop per frame. Resetting to 0 drops the overshoot, so at 60 fps
		// (about 0.0167 s per frame) a drop appears about every second frame.
		if(timer >= createTime)
		{
			Copy();

			timer = 0;
		}
	}

	void Copy()
	{
		RainDrop drop = Instantiate(dropBase);
		drop.transform.parent = dropBase.transform.parent;
		drop.transform.localScale = dropBase.transform.localScale;
		drop.transform.localEulerAngles = dropBase.transform.localEulerAngles;

		pos = dropBase.transform.localPosition;
		// Random.value * 700 - 350 puts x in [-350, 350]. y is raised by up to 100 above the
		// template.
		pos.x = Random.value * RangeX - 350;
		pos.y += Random.value * RangeY;

		drop.transform.localPosition = pos;
		drop.transform.localScale *= Random.Range(0.5f, 1f);

		// Speed ranges from 250 to 550 local units per second.
		drop.speed = DropSpeed + Random.value * DropSpeedRange;

		drop.gameObject.SetActive(true);

		rainDropList.Add(drop);
	}
}
