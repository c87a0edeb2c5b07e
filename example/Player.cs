// The host's other part: a player's finger and device, the frame steps, and what the screen shows.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// Game time per step. Wait runs about seconds / 0.02 steps, roughly 50 for one second, though
	/// the float sum can add one more.
	/// </summary>
	public const float FrameTime = 0.02f;
	/// <summary>
	/// A finger that is already down moves to a new target over this many steps, in equal parts.
	/// </summary>
	const int SlideFrames = 25;

	/// <summary>
	/// fingerBegan and fingerLifted last one step: Frame turns them into the Began or Ended phase
	/// and then clears them.
	/// </summary>
	static bool fingerDown, fingerBegan, fingerLifted;
	static Vector2 finger, fingerFrom, fingerTo;
	static int slide;

	/// <summary>
	/// Scenes are registered before the scene is loaded by name. The step after the load lets the
	/// loaded scene run one frame before anything reads it.
	/// </summary>
	public static void Load(string scene)
	{
		Scenes.Register();
		Application.LoadLevel(scene);
		Frame();
	}

	/// <summary>
	/// Returns the first active object with exactly this name in Engine.Scene order, or null;
	/// active objects of the same name behind it are never found.
	/// </summary>
	public static GameObject Find(string name) => Engine.Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

	// NGUI's part: nothing reaches an inactive object or a disabled button.
	static bool Reachable(GameObject go) => go != null && go.activeInHierarchy && (go.GetComponent<UIButton>() == null || go.GetComponent<UIButton>().isEnabled);

	/// <summary>
	/// Returns false and sends nothing when the object is missing, inactive or a disabled button;
	/// otherwise it returns true, even if the click is left out.
	/// </summary>
	public static bool Press(string name)
	{
		var go = Find(name);
		if (!Reachable(go))
			return false;
		go.SendMessage("OnPress", true);
		// One step passes between press and release.
		Frame();
		// The press step may have hidden or disabled the object; in that case the release and the
		// click are left out.
		if (Reachable(go)) {
			go.SendMessage("OnPress", false);
			go.SendMessage("OnClick", null);
		}
		// A second step lets the click's effects run before the caller reads the screen.
		Frame();
		return true;
	}

	// A finger down on the object (or sliding there, if it is already down), and lifted.
	public static bool Hold(string name)
	{
		var go = Find(name);
		if (!Reachable(go))
			return false;
		// A finger already down starts from where it is and slides to the new object over
		// SlideFrames steps. A fresh finger starts on the object itself with a Began touch and no
		// slide.
		fingerFrom = fingerDown ? finger : ScreenPoint(go);
		fingerTo = ScreenPoint(go);
		slide = fingerDown ? SlideFrames : 0;
		fingerBegan = !fingerDown;
		fingerDown = true;
		finger = fingerFrom;
		go.SendMessage("OnPress", true);
		Frame();
		return true;
	}

	public static bool Release(string name)
	{
		var go = Find(name);
		// Only existence is checked, not Reachable, so a finger can lift from a button that was
		// disabled while held; Find still needs the object to be active.
		if (go == null)
			return false;
		// fingerLifted makes the next step report one Ended touch at the last finger position.
		fingerDown = false;
		fingerLifted = true;
		go.SendMessage("OnPress", false);
		Frame();
		return true;
	}

	/// <summary>
	/// Only the x component is set, and it stays until the next Tilt.
	/// </summary>
	public static void Tilt(float x) => Input.acceleration = new Vector3(x, 0, 0);

	public static void Key(string key)
	{
		Input.keyDown = key;
		Frame();
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds; t += FrameTime)
			Frame();
	}

	public static void Frame()
	{
		// Each step adds a 25th of the whole path: from (0, 0) to (100, 0) the finger moves 4
		// pixels a step and reaches 100 after 25 steps.
		if (fingerDown && slide > 0)
			finger = finger + (fingerTo - fingerFrom) / SlideFrames;
		// Began wins over Ended, and both win over sliding. slide is counted down only when
		// neither flag is set, and it keeps falling below zero afterwards, which still reads as
		// Stationary.
		TouchPhase phase = fingerBegan ? TouchPhase.Began : fingerLifted ? TouchPhase.Ended : slide-- > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
		// Holds one touch with fingerId 1 while the finger is down and in the step it is lifted;
		// otherwise the array is empty.
		Input.touches = fingerDown || fingerLifted ? new[] { new Touch { fingerId = 1, position = finger, phase = phase } } : new Touch[0];
		fingerBegan = fingerLifted = false;
		Engine.Frame(FrameTime);
	}

	static Vector2 ScreenPoint(GameObject go)
	{
		// With no UICamera in the scene, every object maps to (0, 0).
		var ui = (UICamera)Object.FindObjectOfType(typeof(UICamera));
		if (ui == null)
			return new Vector2(0, 0);
		var camera = ui.GetComponent<Camera>();
		Vector3 p = camera.WorldToViewportPoint(go.transform.position);
		// Multiplies the viewport fractions by the pixel size: a point at viewport (0.5, 0.25) on
		// an 800 by 600 camera gives (400, 150).
		return new Vector2(p.x * camera.pixelWidth, p.y * camera.pixelHeight);
	}

	// What the player would see: panels and popups, labels, bars, buttons; in the level the car and the road ahead.
	public static IEnumerable<string> Screen()
	{
		// Only active objects count, so hidden panels and everything under them are left out of
		// every line.
		var shown = Engine.Scene.Where(g => g.activeInHierarchy).ToArray();
		yield return "panels: " + string.Join(", ", shown.Where(g => g.GetComponent<UIPanel>() != null).Select(g => g.name));
		yield return "labels: " + string.Join(" | ", shown.Select(g => g.GetComponent<UILabel>()).Where(l => l != null).Select(l => l.name + ": " + l.text));
		// Sprites whose parent has a UIButton count as parts of that button and are not listed;
		// the others show their fill with two decimals when it is below 1, for example "bonus bar
		// 0.35".
		var bars = shown.Select(g => g.GetComponent<UISprite>()).Where(s => s != null && s.transform.parent.GetComponent<UIButton>() == null);
		yield return "sprites: " + string.Join(", ", bars.Select(s => s.fillAmount < 1 ? s.name + " " + s.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : s.name));
		var buttons = shown.Select(g => g.GetComponent<UIButton>()).Where(b => b != null).ToArray();
		yield return "buttons: " + string.Join(", ", buttons.Where(b => b.isEnabled).Select(b => b.name))
			+ (buttons.Any(b => !b.isEnabled) ? " (disabled: " + string.Join(", ", buttons.Where(b => !b.isEnabled).Select(b => b.name)) + ")" : "");
		var game = GameManager.instance;
		// Without a GameManager, only the four UI lines are given.
		if (game == null)
			yield break;
		var car = game.playerCarBehaviour;
		float z = car.transform.position.z;
		// Hearts are ceil(playerHP * 5) out of carIndex + 2: car 3 at full HP 1.0 shows 5/5, and
		// at HP 0.5 it shows 3/5. Distance counts from startingGenerationZ.
		yield return string.Format(CultureInfo.InvariantCulture, "car: distance {0:0.0}, track {1}, hearts {2}/{3}, speed {4:0.0}{5}",
			z - StraightEndlessGenerator.startingGenerationZ, car.currentTrack, Mathf.CeilToInt(game.playerHP * 5), game.carIndex + 2, car.speed, game.pause ? ", paused" : "");
		// Lists obstacles, pillars, coins, rockets and turrets from 1 m behind the car to 25 m
		// ahead, nearest first, each with the track derived from its x.
		var ahead = shown.Where(g => (g.tag == "Obstacle" || g.tag == "Pillar" || g.tag == "Coin" || g.GetComponent<RocketBehaviour>() != null || g.GetComponent<TurretBehaviour>() != null)
			&& g.transform.position.z > z - 1 && g.transform.position.z < z + 25).OrderBy(g => g.transform.position.z);
		yield return "ahead: " + string.Join(", ", ahead.Select(g => string.Format(CultureInfo.InvariantCulture, "{0} {1:0.0} m track {2}",
			g.name.Replace("(Clone)", ""), g.transform.position.z - z, StraightEndlessGenerator.XTrack(g.transform.position.x))));
	}
}
