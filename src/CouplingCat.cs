using System;

// A cat taking part in the coupling (SaveData.instance.couplingCatList).
[Serializable]
public class CouplingCat
{
	public int catNo;
}
