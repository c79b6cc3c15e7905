using System;

// A cat's cool-time (skill or stroke), counted down by SaveData.Update.
[Serializable]
public class CatCoolTime
{
	public int itemId;
	public int identityNo;
	public float restTime;
}
