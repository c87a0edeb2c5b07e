// Shared steps: a clean start in a scene, as the start builds it, and a look at what is shown.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static void Menu(bool gameEnded = false)
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		GameManager.gameEnded = gameEnded;
		Player.Load("main menu");
	}

	// A run in the given steering mode, past the slow start; the road's order is fixed by the seed.
	public static GameManager Level(int steering = 1, int car = 0, Action prefs = null)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("steering", steering);
		PlayerPrefs.SetInt("car", car);
		// Runs after the defaults so it can override them, and before loading so the level reads
		// them.
		prefs?.Invoke();
		Player.Tilt(0);
		GnatMisc.random = new System.Random(1);
		Player.Load("lelevel");
		Player.Wait(1.5f);
		return GameManager.instance;
	}

	public static bool Shown(string name) => Player.Find(name) != null;
	public static string Text(string name) => Player.Find(name).GetComponent<UILabel>().text;
	public static CarBehaviour Car => GameManager.instance.playerCarBehaviour;
	/// <summary>
	/// Health is rounded up to fifths, so 0.5 HP shows 3 hearts.
	/// </summary>
	public static int Hearts => Mathf.CeilToInt(GameManager.instance.playerHP * 5);

	public static void Press(params string[] names)
	{
		foreach (string name in names)
			Assert.True(Player.Press(name), name + " can't be pressed");
	}

	// An obstacle of the road put by the car: at the offset, or by default where the car's next step meets it head-on.
	public static GameObject Place(string tag, Vector3? offset = null)
	{
		// Throws if no active obstacle with that tag has a collider.
		var obstacle = Engine.Scene.First(g => g.tag == tag && g.activeInHierarchy && g.GetComponent<Collider>() != null);
		// By default the obstacle sits (1 + its collider depth) / 2 + 0.35 ahead, so depth 1 gives
		// 1.35.
		obstacle.transform.position = Car.transform.position + (offset ?? new Vector3(0, 0, (1 + obstacle.GetComponent<Collider>().size.z) / 2 + 0.35f));
		return obstacle;
	}

	public static string Logged(Action action)
	{
		var saved = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
		} finally {
			// Restore the console even when the action throws, so later output isn't caught here.
			Console.SetOut(saved);
		}
		return log.ToString();
	}
}
