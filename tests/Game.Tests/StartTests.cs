using UnityEngine;
using Xunit;

// The start: device id, save and database, scene loading with its fades
public class StartTests : TestBase
{
	[Fact]
	public void DeviceIdIsMadeOnceAndKept()
	{
		StartGame();
		// The device id is made on the first start and read back after a restart.
		string id = Global.deviceId;
		Assert.False(string.IsNullOrEmpty(id));
		Assert.Same(MainManager.instance, Global.mono);
		Assert.False(string.IsNullOrEmpty(Global.country));

		Restart();
		Assert.Equal(id, Global.deviceId);
	}

	[Fact]
	public void SavedValuesAreThereAfterANewStart()
	{
		StartGame();
		SaveData.instance.data.coinNum = 1234;
		// Save is what carries the value over the restart.
		SaveData.instance.Save();

		Restart();
		Assert.Equal(1234, SaveData.instance.data.coinNum);
	}

	[Fact]
	public void SceneLoadFadesOutChangesSceneAndFadesIn()
	{
		StartGame();
		// One second lets the start fade-in finish.
		Host.Run(1f);
		SceneManager2 fader = SceneManager2.instance;
		Assert.Equal(0f, fader.fadeSprite.alpha);

		fader.Load("Cage");
		// A second Load during a running fade is ignored, so only Cage is loaded.
		fader.Load("Other");
		Host.Run(0.25f);
		Assert.True(fader.loading.activeSelf);
		// A quarter second in, the fade is about half done and the scene has not changed yet.
		Assert.InRange(fader.fadeSprite.alpha, 0.3f, 0.7f);
		Assert.NotEqual("Cage", Application.loadedLevelName);

		Host.Run(0.4f);
		Assert.Equal("Cage", Application.loadedLevelName);
		// The new scene's SceneManager takes over Global.scene.
		Assert.Same(Object.FindObjectOfType<SceneManager>(), Global.scene);
		Host.Run(1f);
		Assert.Equal(0f, fader.fadeSprite.alpha);
		Assert.False(fader.loading.activeSelf);
		Assert.Equal("Cage", Application.loadedLevelName);

		// a scene that holds the fader again: its copy goes with its indicator and panel
		GameObject copy = new GameObject("SceneManager2");
		GameObject copyLoading = Boot.Child(copy, "Loading");
		copy.AddComponent<SceneManager2>();
		Host.Step();
		// Unity's == reports a destroyed object as null, which Assert.Null would not see.
		Assert.True(copyLoading == null);
		Assert.Same(fader, SceneManager2.instance);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LoadManagerFadesReportToTheScene()
	{
		StartGame();
		EnterTown();
		LoadManager load = Object.FindObjectOfType<LoadManager>();
		load.StartFadeIn();
		Host.Run(0.7f);
		Assert.True(Global.scene.fadeInFinished);
		Assert.False(load.background.enabled);

		// StartFadeOut loads nextSceneName once the fade is done, so a new LoadManager appears.
		Global.scene.nextSceneName = "Cage";
		load.StartFadeOut();
		Host.Run(0.7f);
		Assert.NotSame(load, Object.FindObjectOfType<LoadManager>());
	}

	[Fact]
	public void PlaySoundPlaysItsSoundOnceThroughTheMainManager()
	{
		StartGame();
		GameObject go = new GameObject("Sound");
		go.SetActive(false);
		PlaySound sound = go.AddComponent<PlaySound>();
		Set(sound, "soundName", "LoginBonus");
		Set(sound, "play", true);
		go.SetActive(true);
		Host.Run(0.5f);
		Assert.Single(MainManager.instance.soundLogList, MainManager.SoundType.LoginBonus);
		// The play flag is cleared after one play, so the sound is logged once.
		Assert.False(Get<bool>(sound, "play"));
	}

	[Fact]
	public void ModeSelectOpensItsWindowAfterItsDelay()
	{
		GameObject root = new GameObject("ModeSelect");
		root.SetActive(false);
		ModeSelectManager mode = root.AddComponent<ModeSelectManager>();
		mode.window = Child<MessageWindow>(root, "Window");
		root.SetActive(true);
		Host.Run(0.1f);
		// The window is still shut after 0.1 s and opens by 0.3 s.
		Assert.False(mode.window.gameObject.activeSelf);

		Host.Run(0.2f);
		Assert.True(mode.window.openFlag);
		Assert.True(mode.window.gameObject.activeSelf);
	}
}
