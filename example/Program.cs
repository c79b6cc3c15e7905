using System;
using UnityEngine;

// The host's part: creates the game's first objects as the engine would load them and runs the frame loop.
public static class Program
{
	public static int Main()
	{
		GameObject root = new GameObject("Rain");
		RainDrop drop = new GameObject("Drop").AddComponent<RainDrop>();
		drop.transform.parent = root.transform;
		Rain rain = root.AddComponent<Rain>();
		typeof(Rain).GetField("dropBase", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(rain, drop);
		UILabel label = new GameObject("Label").AddComponent<UILabel>();
		label.gameObject.AddComponent<LabelEraseNewLine>();
		label.text = "Welcome\nto\ntown";

		Host.Run(1f);
		Console.WriteLine("label: " + label.text);
		Console.WriteLine("rain drops falling: " + UnityEngine.Object.FindObjectsOfType<RainDrop>().Length);
		return 0;
	}
}
