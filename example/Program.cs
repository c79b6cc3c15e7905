using System;
using System.Linq;
using UnityEngine;

// Starts the server stand-in and the game as the engine would, loads the town and prints what the screen shows.
public static class Program
{
	public static int Main()
	{
		Boot.StartServer();
		Boot.StartGame();
		Host.Run(1f);

		SceneManager2.instance.Load("Cage");
		Host.Run(3f);

		Heart heart = UnityEngine.Object.FindObjectOfType<Heart>();
		// Counts direct children that are active themselves; heart_frame objects share the prefix,
		// so they are left out.
		int hearts = heart.transform.Cast<Transform>().Count(t => t.name.StartsWith("heart_") && !t.name.StartsWith("heart_frame") && t.gameObject.activeSelf);
		Console.WriteLine("device id: " + Global.deviceId);
		Console.WriteLine("scene: " + Application.loadedLevelName);
		Console.WriteLine("lives shown: " + hearts);
		Console.WriteLine("buildings placed: " + UnityEngine.Object.FindObjectsOfType<FurnitureManager>().Count(f => f.useItem != null));
		Console.WriteLine("coins: " + SaveData.instance.data.coinNum + ", diamonds: " + SaveData.instance.data.diamondPoint);
		foreach (Exception e in Host.Errors)
		{
			Console.WriteLine("error: " + e.Message);
		}

		SaveData.instance.Save();
		Boot.server.Stop();
		// Exits 1 when any error was reported, so a caller can treat a logged exception as a
		// failed run.
		return Host.Errors.Count == 0 ? 0 : 1;
	}
}
