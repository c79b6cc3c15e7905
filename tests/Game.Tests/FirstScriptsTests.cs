/*
 * Checks single game components by building each one in code, wiring its fields by hand or through
 * the Set and Get helpers, and advancing frames and input with Host. Each test makes its own
 * objects, so no state passes between them. The rain, touch camera, particle, viewport and
 * background checks depend on one or more steps running before asserting, since the components act
 * in their frame updates. The scene-dependent checks load a level by name and keep their roots
 * across the load with DontDestroyOnLoad.
 */
using System.Collections.Generic;
using System.Linq;
using ObveZa.MonoBehaviour.Touch;
using UnityEngine;
using Xunit;

// Rain, labels and input, the touch cameras, the follow camera and the collider shapes
public class FirstScriptsTests : TestBase
{
	[Fact]
	public void RainDropsFallAndAreReplaced()
	{
		GameObject root = new GameObject("Rain");
		RainDrop drop = Make<RainDrop>("Drop");
		drop.transform.parent = root.transform;
		Rain rain = root.AddComponent<Rain>();
		Set(rain, "dropBase", drop);

		// One short frame lets Rain fill its list from dropBase; the template itself is left
		// inactive, so only the ten copies move.
		Host.Step(0.01f);
		List<RainDrop> drops = Get<List<RainDrop>>(rain, "rainDropList");
		Assert.Equal(10, drops.Count);
		Assert.False(drop.gameObject.activeSelf);
		RainDrop first = drops[0];
		float y = first.transform.localPosition.y;
		Assert.InRange(first.speed, 250f, 550f);

		Host.Step(0.1f);
		// Each frame a drop moves down by speed times the frame time: at speed 400 a 0.1 s step
		// lowers it by 40.
		Assert.Equal(y - first.speed * 0.1f, first.transform.localPosition.y, 3);

		// after two seconds every first drop is past -250 and gone; new ones keep coming
		Host.Run(2f);
		Assert.True(first == null);
		Assert.NotEmpty(drops);
		Assert.All(drops, d => Assert.True(d.transform.localPosition.y >= -250f));
	}

	[Fact]
	public void LabelsAreCopiedAndFlattened()
	{
		UILabel label = Make<UILabel>("Label");
		label.gameObject.AddComponent<LabelEraseNewLine>();
		label.text = "a\nb\nc";
		InputName input = Make<InputName>("Input");
		input.uiLabel = label;
		input.textMesh = Make<UILabel>("Mesh");

		// Two frames pass before asserting, so both the newline eraser and the copy into textMesh
		// have run.
		Host.Step();
		Host.Step();
		Assert.Equal("abc", label.text);
		Assert.Equal("abc", input.textMesh.text);
	}

	[Fact]
	public void IllegalCharactersAreRemovedFromTypedText()
	{
		UIInput input = Make<UIInput>("Input");
		UIInputCheckIllegal check = input.gameObject.AddComponent<UIInputCheckIllegal>();
		// The check runs only through this onChange hook, so every assignment to value is filtered
		// at once; both '&' and '_' are dropped from "a&b_c".
		input.onChange.Add(new EventDelegate(check.CheckIllegal));

		input.value = "a&b_c";
		Assert.Equal("abc", input.value);
		input.value = "clean";
		Assert.Equal("clean", input.value);
		string empty = null;
		// A null string passed by reference comes back as an empty string rather than null.
		Assert.Equal("", UIInputCheckIllegal.CheckIllegalReflect(ref empty));
	}

	/// <summary>
	/// Each handler records its event name, so events keeps the order in which the camera sent
	/// them.
	/// </summary>
	class TouchRecorder : MonoBehaviour
	{
		public List<string> events = new List<string>();
		void TouchEventDown() { events.Add("Down"); }
		void TouchEventMove() { events.Add("Move"); }
		void TouchEventStationary() { events.Add("Stationary"); }
		void TouchEventUp() { events.Add("Up"); }
	}

	static TouchEventCamera MakeCamera(bool managed)
	{
		GameObject go = new GameObject("Camera");
		// At z -10 the camera faces the target at the origin, so a ray through the screen centre
		// hits the 4 by 4 box.
		go.transform.position = new Vector3(0, 0, -10);
		go.AddComponent<Camera>();
		TouchEventCamera touch = go.AddComponent<TouchEventCamera>();
		// The flag decides whether the camera reacts in its own update or waits for
		// TouchEventCameraManager to drive it.
		Set(touch, "managed", managed);
		return touch;
	}

	static TouchRecorder MakeTarget()
	{
		GameObject go = new GameObject("Target");
		go.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
		return go.AddComponent<TouchRecorder>();
	}

	[Fact]
	public void TouchCameraSendsTheTouchEventsToTheObjectHit()
	{
		MakeCamera(false);
		TouchRecorder target = MakeTarget();
		Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);

		Host.Step();
		Host.TouchBegin(0, centre);
		// The first frame after TouchBegin gives Down and the second, with the finger still, gives
		// Stationary; the move of a tenth of the screen height stays on the box and gives Move.
		Host.Step();
		Host.Step();
		Vector2 moved = new Vector2(centre.x, centre.y + Screen.height * 0.1f);
		Host.TouchMove(0, moved);
		Host.MousePosition = moved;
		Host.Step();
		Host.TouchEnd(0);
		Host.Step();
		Assert.Equal(new[] { "Down", "Stationary", "Move", "Up" }, target.events);

		// a touch that hits nothing sends nothing
		target.events.Clear();
		Host.Tap(new Vector2(5, 5));
		Assert.Empty(target.events);
	}

	[Fact]
	public void TouchCameraManagerDrivesOnlyManagedCameras()
	{
		TouchEventCamera managed = MakeCamera(true);
		TouchEventCamera own = MakeCamera(false);
		TouchRecorder target = MakeTarget();
		TouchEventCameraManager manager = Make<TouchEventCameraManager>("Manager");
		Set(manager, "touchEventCameraList", new List<TouchEventCamera> { managed, own });

		Host.Step();
		Host.TouchBegin(0, new Vector2(Screen.width / 2, Screen.height / 2));
		Host.Step();
		// once from the managed camera through the manager, once from the other camera's own Update
		Assert.Equal(new[] { "Down", "Down" }, target.events);

		// Once the managed camera is inactive and dropped from the manager's list, only the
		// unmanaged camera's own update reports the touch.
		managed.gameObject.SetActive(false);
		target.events.Clear();
		Set(manager, "touchEventCameraList", new List<TouchEventCamera> { own });
		Host.TouchBegin(0, new Vector2(Screen.width / 2, Screen.height / 2));
		Host.Step();
		Assert.Equal(new[] { "Down" }, target.events);
	}

	[Fact]
	public void HamsterCameraFollowsItsTargetWithinTheTrack()
	{
		MyHumsterCamera camera = Make<MyHumsterCamera>("Camera");
		GameObject hamster = new GameObject("Hamster");
		GameObject hurdle = new GameObject("Hurdle");
		hurdle.SetActive(false);
		GameObject back = new GameObject("Back");
		Set(camera, "myHumster", hamster);
		Set(camera, "HurdleHumster", hurdle);
		Set(camera, "HurdleHumsterBody", hurdle);
		Set(camera, "BackGround2", back);
		// The camera's x follows the hamster but is held between 0 and cameraMaxposition: 20 gives
		// 10 and -3 gives 0.
		camera.cameraMaxposition = 10f;

		hamster.transform.position = new Vector3(4, 0, 0);
		Host.Step();
		Assert.Equal(4f, camera.transform.position.x);
		// At camera x 4 the background sits at local x -2, half the distance in the opposite
		// direction.
		Assert.Equal(-2f, back.transform.localPosition.x, 3);

		hamster.transform.position = new Vector3(20, 0, 0);
		Host.Step();
		Assert.Equal(10f, camera.transform.position.x);
		hamster.transform.position = new Vector3(-3, 0, 0);
		Host.Step();
		Assert.Equal(0f, camera.transform.position.x);
	}

	[Fact]
	public void CityColliderIsShapedAsADiamond()
	{
		EditPolygonColliderCity edit = Make<EditPolygonColliderCity>("Building");
		PolygonCollider2D collider = edit.gameObject.AddComponent<PolygonCollider2D>();

		edit.Set(new Vector2(2f, 1f));
		Vector2[] points = collider.points;
		Assert.Equal(4, points.Length);
		Assert.Equal(189.9f, points[1].x, 3);
		Assert.Equal(47.7f, points[0].y, 3);
		Assert.Equal(-189.9f, points[3].x, 3);
		// Set builds four points mirrored on x and then clears the set flag, so the shape is built
		// once per call.
		Assert.False(edit.set);
	}

	[Fact]
	public void EnumFlagNeedsEveryBit()
	{
		System.IO.FileAttributes both = System.IO.FileAttributes.Hidden | System.IO.FileAttributes.ReadOnly;
		// HasFlag holds only when every bit of the flag is present: Hidden is in Hidden|ReadOnly,
		// but Hidden alone lacks ReadOnly, and a flag of another enum type throws.
		Assert.True(EnumExtensions.HasFlag(both, System.IO.FileAttributes.Hidden));
		Assert.False(EnumExtensions.HasFlag(System.IO.FileAttributes.Hidden, both));
		Assert.Throws<System.ArgumentException>(() => EnumExtensions.HasFlag(both, System.DayOfWeek.Monday));
	}

	static ParticleSystem MakeParticle(string name, Transform parent, float lifetime, float duration)
	{
		GameObject go = new GameObject(name);
		// Starting inactive, not looping and not playing on awake, the system plays only when
		// TouchParticle starts it.
		go.SetActive(false);
		go.transform.parent = parent;
		ParticleSystem p = go.AddComponent<ParticleSystem>();
		p.loop = false;
		p.playOnAwake = false;
		p.startLifetime = lifetime;
		p.duration = duration;
		return p;
	}

	[Fact]
	public void TouchParticleBurstsAtTheTouchAndTrailsWhileHeld()
	{
		GameObject root = new GameObject("TouchEffect");
		// The root survives the scene load below, so the same effect is tested in both scenes.
		Object.DontDestroyOnLoad(root);
		TouchParticle effect = root.AddComponent<TouchParticle>();
		GameObject cam = new GameObject("Camera");
		cam.transform.parent = root.transform;
		cam.transform.position = new Vector3(0, 0, -10);
		effect.touchCamera = cam.AddComponent<Camera>();
		effect.activeFalse = new GameObject("ActiveFalse");
		effect.activeFalse.transform.parent = root.transform;
		effect.move = new GameObject("Move");
		effect.move.transform.parent = effect.activeFalse.transform;
		effect.sprite = effect.move.AddComponent<UISprite>();
		effect.sprite.alpha = 0f;
		effect.tweenScale = effect.move.AddComponent<TweenScale>();
		effect.tweenScale.enabled = false;
		effect.tweenScale.onFinished.Add(new EventDelegate(effect.EndTween));
		effect.particle = MakeParticle("Tap", root.transform, 1f, 1f);
		effect.particle.gameObject.SetActive(true);
		effect.particleBase = MakeParticle("Trail", root.transform, 2f, 0.5f);
		Vector2 point = new Vector2(432, 768);

		// outside the stage select scene a touch shows nothing
		Host.TouchBegin(0, point);
		Host.Step();
		Assert.Equal(0f, effect.sprite.alpha);
		List<ParticleSystem> pool = Get<List<ParticleSystem>>(effect, "particleList");
		// The trail pool of 20 copies, named Particle_0 to Particle_19, is built on the first
		// frame even though nothing is shown.
		Assert.Equal(20, pool.Count);
		Assert.Equal("Particle_19", pool[19].name);

		Application.LoadLevel("StageSelect000");
		// Ending the first touch and stepping twice clears it, so the next TouchBegin counts as a
		// new touch in the stage select scene.
		Host.TouchEnd(0);
		Host.Step();
		Host.Step();
		Assert.False(effect.activeFalse.activeSelf);
		Host.TouchBegin(0, point);
		Host.Step();
		Assert.True(effect.activeFalse.activeSelf);
		Assert.Equal(0.75f, effect.sprite.alpha);
		Assert.True(effect.particle.isPlaying);
		Assert.Equal(0.5625f, effect.move.transform.position.x, 2);
		Assert.Equal(1f, effect.move.transform.position.y, 3);

		// the trail starts once the tap burst is half through its life
		Host.Run(0.3f);
		// At 0.3 s the tap burst, with a 1 s lifetime, is not yet halfway through, so no trail
		// copy plays.
		Assert.DoesNotContain(pool, p => p.isPlaying);
		Host.Run(0.7f);
		Assert.Equal(0f, effect.sprite.alpha);
		Assert.True(pool[0].isPlaying);
		Assert.Equal(0.5625f, pool[0].transform.position.x, 2);
		Assert.Contains(pool, p => !p.isPlaying);

		// after the finger lifts the effect stays up until every burst has died out
		Host.TouchEnd(0);
		Host.Step();
		Host.Step();
		Assert.True(effect.activeFalse.activeSelf);
		// The trail copies last 2 s, so after 3 s every burst has ended and activeFalse is
		// switched off.
		Host.Run(3f);
		Assert.False(effect.activeFalse.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ViewportFitsTheAnchorsSeenByTheMainCamera()
	{
		GameObject main = new GameObject("Main");
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0, 0, -10);
		Camera source = main.AddComponent<Camera>();
		GameObject go = new GameObject("Viewport");
		Camera cam = go.AddComponent<Camera>();
		UIViewportCustom viewport = go.AddComponent<UIViewportCustom>();
		viewport.topLeft = new GameObject("TopLeft").transform;
		viewport.topLeft.position = new Vector3(-1.125f, 2f, 0);
		viewport.bottomRight = new GameObject("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(1.125f, -1f, 0);
		viewport.fullSize = 5f;

		// The expected orthographic size 1.5 is half the 3-unit span between the anchors' y values
		// 2 and -1.
		Host.Step();
		Assert.Equal(0.3f, cam.rect.x, 3);
		Assert.Equal(0.4f, cam.rect.y, 3);
		Assert.Equal(0.4f, cam.rect.width, 3);
		Assert.Equal(0.3f, cam.rect.height, 3);
		Assert.Equal(1.5f, cam.orthographicSize, 3);

		// a portrait-shaped source viewport measures against the whole screen height
		source.rect = new Rect(0f, 0f, 0.25f, 0.5f);
		Host.Step();
		Assert.Equal(0.75f, cam.orthographicSize, 3);
		Assert.Equal(0.025f, cam.rect.x, 3);
	}

	[Fact]
	public void BackgroundShowsOnlyWhileTheCameraFillsTheHeightFromTheTitleOn()
	{
		GameObject root = new GameObject("Background");
		Object.DontDestroyOnLoad(root);
		iOSBackground background = root.AddComponent<iOSBackground>();
		GameObject cam = new GameObject("Camera");
		cam.transform.parent = root.transform;
		Camera camera = cam.AddComponent<Camera>();
		// A height of 0.8 does not fill the screen; the full rect set later does.
		camera.rect = new Rect(0f, 0.1f, 1f, 0.8f);
		GameObject shown = new GameObject("Shown");
		shown.transform.parent = root.transform;
		Set(background, "activeCheckCamera", camera);
		Set(background, "activeCheckObject", shown);

		// Before the title scene has loaded, the object shows whatever the rect; after loading
		// Title it hides, and it shows again in Town once the rect fills the height.
		Host.Step();
		Assert.True(shown.activeSelf);
		Application.LoadLevel("Title");
		Host.Step();
		Assert.False(shown.activeSelf);
		Application.LoadLevel("Town");
		camera.rect = new Rect(0f, 0f, 1f, 1f);
		Host.Step();
		Assert.True(shown.activeSelf);
	}

	[Fact]
	public void InterchangeButtonPlaysThePanelForwardsAndBack()
	{
		Animator animator = Make<Animator>("Panel");
		GameObject button = new GameObject("Button");
		button.AddComponent<InterchangeButton>();
		// The animator is private on InterchangeButton, so it is injected through Set.
		Set(button.GetComponent<InterchangeButton>(), "animator", animator);

		button.SendMessage("OpenInterchange");
		// Each OpenInterchange message flips MovementSpeed between 1 and -1, starting forwards.
		Assert.Equal(1f, animator.GetFloat("MovementSpeed"));
		Host.Run(0.5f);
		// closing half way reverses from where it is
		button.SendMessage("OpenInterchange");
		Assert.Equal(-1f, animator.GetFloat("MovementSpeed"));
		// After 0.5 s forwards, the reverse starts from normalized time 0.5 instead of jumping
		// back.
		Assert.Equal(0.5f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 2);

		button.SendMessage("OpenInterchange");
		Host.Run(1f);
		// closing from the end restarts the state at its end
		button.SendMessage("OpenInterchange");
		Assert.Equal(-1f, animator.GetFloat("MovementSpeed"));
		// After the full run the normalized time is held at 1, so the reverse starts from the end.
		Assert.Equal(1f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
	}
}
