using System;
using System.Collections.Generic;

// Stars of the stages of the other world modes (SaveData.instance.stageStarsData).
[Serializable]
public class StageStarsData
{
	// stars per difficult stage, index = stage - 1
	public List<int> difficult = new List<int>();
}
