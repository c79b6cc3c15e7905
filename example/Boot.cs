using System;
using SimpleSQL;
using UnityEngine;

// The host's part: the objects that the engine would load from the game's scenes (the scene files are not in
// the repository), and the server stand-in that the game talks to.
public static class Boot
{
	public static GameServer.Server server;

	// starts the server stand-in once and points the game's URL setting at it
	public static GameServer.Server StartServer()
	{
		if (server == null)
		{
			server = GameServer.Server.Start();
		}
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		return server;
	}

	// the first scene's resident objects: save and database, device id, main manager, the scene fader
	public static void StartGame()
	{
		Host.Scenes["Cage"] = BuildCage;

		GameObject deviceId = new GameObject("ORMAccessDeviceId");
		deviceId.SetActive(false);
		ORMAccessDeviceId deviceIdAccess = deviceId.AddComponent<ORMAccessDeviceId>();

		GameObject main = new GameObject("MainManager");
		main.SetActive(false);
		deviceIdAccess.dbManager = main.AddComponent<SimpleSQLManager>();
		main.AddComponent<SaveData>();
		MainManager mainManager = main.AddComponent<MainManager>();
		mainManager.oRMAccessDeviceId = deviceIdAccess;
		mainManager.catAtlasList = main.AddComponent<CatAtlasList>();
		mainManager.admobVideoMediationManager = main.AddComponent<AdmobVideoMediationManager>();

		GameObject fade = new GameObject("SceneManager2");
		fade.SetActive(false);
		SceneManager2 sceneManager2 = fade.AddComponent<SceneManager2>();
		sceneManager2.fadeTime = 0.5f;
		sceneManager2.loading = Child(fade, "Loading");
		sceneManager2.fadeSprite = Child(fade, "Fade").AddComponent<UIPanel>();

		deviceId.SetActive(true);
		main.SetActive(true);
		fade.SetActive(true);
	}

	// the town: its scene manager and fades, the buildings from the database, the life bar
	public static void BuildCage()
	{
		GameObject root = new GameObject("Cage");
		root.SetActive(false);
		SceneManager scene = root.AddComponent<SceneManager>();
		LoadManager load = root.AddComponent<LoadManager>();
		load.scene = scene;
		load.background = Child(root, "FadeBackground").AddComponent<UISprite>();

		Heart heart = Child(root, "Heart").AddComponent<Heart>();
		heart.heartBase = Child(heart.gameObject, "HeartBase").AddComponent<UISprite>();
		heart.heartFrame = Child(heart.gameObject, "HeartFrame").AddComponent<UISprite>();
		heart.heartFree = Child(heart.gameObject, "HeartFree").AddComponent<UISprite>();
		heart.animeFilter = Child(heart.gameObject, "AnimeFilter");
		heart.animeFilter.SetActive(false);
		CityScene.Build(root);
		root.SetActive(true);
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
