/*
 * Drives the asset bundle manager through its handler callbacks against files placed in the test
 * server's AssetFiles map, then checks caching, time-scale restoring, the sprite and image loaders
 * and the font loading screen. Each test starts with an emptied manager cache and a fresh game
 * start. Dispose clears the served files, so a bundle served in one test can't be downloaded in
 * the next. Handler records each progress value, each per-bundle result as current/all text, and
 * the final list. Tests poll Host.RunUntil on its all field being set to know that loading has
 * ended.
 */
using System.Collections.Generic;
using System.Reflection;
using JALNEDOR;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Asset bundles: downloads from the server stand-in, the manager's cache, the loaders, the font bundle screen
public class AssetBundleTests : TestBase
{
	// what the manager reports
	class Handler : IAssetBundleManagerHandler
	{
		/// <summary>
		/// The controller's progress at each progress callback; the first test reads only the last
		/// entry and expects 1.
		/// </summary>
		public List<float> progress = new List<float>();
		public List<string> results = new List<string>();
		public List<AssetBundleController> all;
		/// <summary>
		/// Stays -1 until OnLoadResultAll runs. Tests then compare it to the count passed there: 0
		/// when the bundle was already held, 2 when two bundles were loaded.
		/// </summary>
		public int allCurrent = -1;

		public void OnLoadProgress(AssetBundleController c, int current, int all)
		{
			progress.Add(c.Progress);
		}

		public void OnLoadResult(AssetBundleController c, int current, int all)
		{
			// A single bundle out of one gives the text "1/1".
			results.Add(current + "/" + all);
		}

		public void OnLoadResultAll(List<AssetBundleController> list, int current, int all)
		{
			// Setting all is the end signal the tests wait on; while it is null the load has not
			// finished.
			this.all = list;
			allCurrent = current;
		}
	}

	// the scene's loaders: bundles under the server's AssetBundles folder
	class SpriteLoader : AssetBundleSpriteLoaderBase
	{
		/// <summary>
		/// Base address of the served folder; the loaders' url fields add the Android/ prefix
		/// themselves, matching the keys that Serve writes.
		/// </summary>
		protected override string MainUrl { get { return URL.AssetBundleBase + "AssetBundles/"; } }
	}

	class ImageLoader : AssetBundleImageLoaderBase
	{
		protected override string MainUrl { get { return URL.AssetBundleBase + "AssetBundles/"; } }
	}

	public AssetBundleTests()
	{
		// a new start of the app: the manager holds no bundles
		AssetBundleManager.CleanCacheAll();
		// The cache is cleared before StartGame, so no bundle held since an earlier test survives
		// into this start.
		StartGame();
	}

	public override void Dispose()
	{
		// Cleared before the base disposal, so each test's downloads succeed or fail only by its
		// own Serve calls.
		Boot.server.AssetFiles.Clear();
		base.Dispose();
	}

	static string Serve(string name)
	{
		// Any bytes do. The key holds the platform folder without the base address, while the
		// returned value is the full address the manager is asked for.
		Boot.server.AssetFiles["Android/" + name] = new byte[] { 1, 2, 3 };
		return URL.AssetBundleBase + "AssetBundles/Android/" + name;
	}

	[Fact]
	public void BundleDownloadsReportsAndIsThenTakenFromTheCache()
	{
		string url = Serve("cat_icon");
		Handler first = new Handler();
		AssetBundleManager.LoadRefresh(first, 1, new AssetBundleLoadParameter(typeof(Sprite), url, 1));
		Assert.True(Host.RunUntil(() => first.all != null));
		Assert.Equal(1f, first.progress[first.progress.Count - 1]);
		Assert.Equal(new[] { "1/1" }, first.results);
		AssetBundleController controller = first.all[0];
		Assert.Equal("", controller.Error);
		Sprite sprite = AssetBundleManager.GetAsset<Sprite>(url);
		Assert.Equal("cat_icon", sprite.name);

		// asked again: the held bundle, no download (the server no longer has the file)
		Boot.server.AssetFiles.Remove("Android/cat_icon");
		Handler second = new Handler();
		// The file is gone from the server, so a result here can only come from the manager's
		// cache: no progress reports, the same controller and the same sprite.
		AssetBundleManager.LoadRefresh(second, 1, new AssetBundleLoadParameter(typeof(Sprite), url, 1));
		Assert.Equal(0, second.allCurrent);
		Assert.Same(controller, second.all[0]);
		Assert.Empty(second.progress);
		Assert.Same(sprite, AssetBundleManager.GetAsset<Sprite>(url));
	}

	[Fact]
	public void AddedLoadsEndAndRestoreTimeWhenAnotherCallLoadsTheirLastBundle()
	{
		string first = Serve("cat_icon");
		string second = Serve("shop_banner");
		Handler handler = new Handler();
		Handler other = new Handler();
		// With the flag true the added load stops time at once (time scale 0) until the last of
		// its bundles is in.
		AssetBundleManager.LoadAdd(handler, 1, true, new AssetBundleLoadParameter(typeof(Sprite), first, 1), new AssetBundleLoadParameter(typeof(Sprite), second, 1));
		Assert.Equal(0f, Time.timeScale);
		// another call takes the second bundle while the first still loads
		AssetBundleManager.LoadAdd(other, 1, false, new AssetBundleLoadParameter(typeof(Sprite), second, 1));
		// Both handlers finish even though the other call fetched the shared bundle; handler still
		// counts 2 loaded, and time scale is back to 1.
		Assert.True(Host.RunUntil(() => handler.all != null && other.all != null));
		Assert.Equal(2, handler.allCurrent);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LoadersApplyTheLoadedAssetToTheirTarget()
	{
		string url = Serve("shop_banner");
		GameObject go = new GameObject("Loaders");
		// Kept inactive while fields are set by reflection, so the components start only when
		// every field is in place.
		go.SetActive(false);
		SpriteLoader spriteLoader = go.AddComponent<SpriteLoader>();
		Set(spriteLoader, "target", new Sprite());
		Set(spriteLoader, "url", "Android/shop_banner");
		// a sprite loader is loaded by its caller once the bundle is in
		Set(spriteLoader, "onEnable", false);
		Image image = go.AddComponent<Image>();
		ImageLoader imageLoader = go.AddComponent<ImageLoader>();
		Set(imageLoader, "target", image);
		Set(imageLoader, "url", "Android/shop_banner");
		go.SetActive(true);

		// not loaded yet: the image is hidden rather than shown empty
		Assert.False(image.enabled);
		Handler handler = new Handler();
		AssetBundleManager.LoadRefresh(handler, 1, new AssetBundleLoadParameter(typeof(Sprite), url, 1));
		Assert.True(Host.RunUntil(() => handler.all != null));

		// Called by hand once the bundle is held; both loaders resolve the same sprite from the
		// manager.
		spriteLoader.Load();
		imageLoader.Load();
		Sprite loaded = AssetBundleManager.GetAsset<Sprite>(url);
		Assert.NotNull(loaded);
		Assert.Same(loaded, Get<Sprite>(spriteLoader, "target"));
		Assert.Same(loaded, image.sprite);
		Assert.True(image.enabled);
	}

	[Fact]
	public void MissingFontBundleFailsAndRetryLoadsItOnceThere()
	{
		GameObject root = new GameObject("LoadingAssetBundle");
		root.SetActive(false);
		LoadingAssetBundle screen = root.AddComponent<LoadingAssetBundle>();
		// The screen's objects are built by hand and bound to its serialized fields by name before
		// activation.
		GameObject camera = Boot.Child(root, "Camera");
		UIPanel panel = Child<UIPanel>(camera, "Panel");
		GameObject loadSprite = Boot.Child(panel.gameObject, "Load");
		GameObject failure = Boot.Child(panel.gameObject, "Failure");
		GameObject retry = Boot.Child(panel.gameObject, "Retry");
		GameObject progress = Boot.Child(panel.gameObject, "Progress");
		UISprite bar = Child<UISprite>(progress, "Bar");
		List<UISprite> percent = new List<UISprite>();
		for (int i = 0; i < 3; i++)
		{
			percent.Add(Child<UISprite>(progress, "Percent" + i));
		}
		Set(screen, "cameraObject", camera);
		Set(screen, "panel", panel);
		Set(screen, "loadSprite", loadSprite);
		Set(screen, "loadFailureSprite", failure);
		Set(screen, "retryButton", retry);
		Set(screen, "progressSprite", bar);
		Set(screen, "progressObject", progress);
		Set(screen, "percentageNumList", percent);
		root.SetActive(true);
		// One frame lets the activated screen run its start-up before Retry is called.
		Host.Step();

		// the font is not on the server: three tries, then the failure and the retry button
		screen.Retry();
		Assert.True(Host.RunUntil(() => retry.activeSelf));
		Assert.True(failure.activeSelf);
		Assert.False(loadSprite.activeSelf);
		Assert.False(progress.activeSelf);

		// With the font now served, the second Retry downloads it.
		Serve("assets_notosanscjkjp-black-otf");
		screen.Retry();
		Assert.True(loadSprite.activeSelf);
		Assert.True(progress.activeSelf);
		Assert.True(Host.RunUntil(() => !camera.activeSelf));
		// The finished state: a full bar, the digit sprites as named here, the retry button hidden
		// and the panel faded to 0.
		Assert.Equal(1f, bar.fillAmount);
		Assert.Equal("num_2_1", percent[0].spriteName);
		Assert.Equal("num_2_0", percent[2].spriteName);
		Assert.False(retry.activeSelf);
		Assert.Equal(0f, panel.alpha);
		// the screen's font address, the file the server served after its "/AssetBundles/"
		string fontUrl = (string)typeof(LoadingAssetBundle).GetProperty("FontURL", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.EndsWith("/AssetBundles/Android/assets_notosanscjkjp-black-otf", fontUrl);
		Assert.NotNull(AssetBundleManager.GetAsset<Font>(fontUrl));
		Assert.Empty(Host.Errors);
	}
}
