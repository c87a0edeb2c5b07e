using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class LevelTests
{
	static float Z => Car.transform.position.z;
	static GameObject[] Segments => Engine.Scene.Where(g => g.transform.parent != null && g.transform.parent.GetComponent<StraightEndlessGenerator>() != null).ToArray();

	static readonly Vector3 LeftSide = new Vector3(-0.35f, 0, 0.4f);

	// Head-on into an obstacle on the opposite lane, or into a pillar.
	static void Die(GameManager game, string tag = "Obstacle")
	{
		Car.currentTrack = 10;
		Player.Wait(1);
		Place(tag);
		Player.Wait(0.1f);
		Assert.True(game.pause && game.respawnReady);
	}

	[Fact]
	public void TheCarDrivesTheEndlessRoadAndTheScoreGrows()
	{
		var game = Level();
		float z = Z;
		int score = game.score;
		Player.Wait(3);
		Assert.InRange(Z - z, 59, 61);
		Assert.InRange(game.score - score, 58, 62);
		Assert.InRange(int.Parse(Text("score")), game.score - 5, game.score);
		Assert.InRange(Camera.main.transform.position.z, Z - 1.5f, Z - 0.5f);
		Assert.True(Segments.Length <= 5);
		Assert.True(Segments.Max(s => s.transform.position.z) > Z + 20);
		Assert.True(Segments.Min(s => s.transform.position.z) > Z - 60);
	}

	[Fact]
	public void GeneratorsHandOverAtTheEndOfTheirList()
	{
		Level();
		Player.Wait(6);
		Assert.Contains(Segments, s => s.name.Contains("second_"));
		Player.Wait(4);
		Assert.Contains(Segments, s => s.name.Contains("first_"));
	}

	[Fact]
	public void TheOppositeLaneScoresDouble()
	{
		var game = Level();
		int score = game.score;
		Player.Wait(1);
		int right = game.score - score;
		Car.currentTrack = 12;
		Player.Wait(1);
		score = game.score;
		Player.Wait(1);
		Assert.InRange(game.score - score, 2 * right - 2, 2 * right + 2);
		Assert.True(Shown("double points"));
	}

	[Fact]
	public void TouchButtonsTiltAndWheelSteer()
	{
		Level(steering: 1);
		Player.Hold("left");
		Press("shoot");
		Player.Wait(0.1f);
		Player.Release("left");
		int track = Car.currentTrack;
		Player.Wait(0.1f);
		Assert.InRange(track, 10, 14);
		Assert.Equal(track, Car.currentTrack);

		Level(steering: 0);
		Player.Tilt(0.5f);
		Player.Wait(0.1f);
		Player.Tilt(0);
		Assert.InRange(Car.currentTrack, 22, 31);

		Level(steering: 2);
		Player.Hold("wheel top");
		Player.Hold("wheel right");
		Player.Wait(0.5f);
		Player.Release("wheel right");
		Assert.InRange(Car.currentTrack, 22, 31);
	}

	[Fact]
	public void CoinsArePickedUpWithTheirSoundAndChargeTheBonusBar()
	{
		var game = Level();
		int coins = game.coins;
		Player.Wait(3);
		Assert.True(game.coins > coins);
		Assert.True(SoundManager.instance.coin.isPlaying);
		Assert.Equal(game.coins * 0.05f, BonusManager.instance.bonusPowerCharge, 3);
		Assert.DoesNotContain(Engine.Scene, g => g.tag == "Coin" && g.transform.position.z < Z - 1 && g.transform.position.x > 0.8f && g.transform.position.x < 1);
	}

	[Fact]
	public void AFullBonusBarGrantsTheShownBonus()
	{
		Level();
		var bonus = BonusManager.instance;
		foreach (var shown in new[] { 0, 1, 2 }) {
			bonus.currentBonus = shown;
			bonus.bonusPowerCharge = 1;
			Player.Frame();
			Assert.Equal(0, bonus.bonusPowerCharge);
		}
		Assert.Equal(new[] { 1, 1, 1 }, new[] { "li", "nu", "ni" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { bonus.livesNumber, bonus.nukesNumber, bonus.nitrosNumber });
		Assert.Equal(1, HUD.instance.bonusPowerSlider.fillAmount);
	}

	[Fact]
	public void ASideHitPushesTheCarAwayAndCostsAHeart()
	{
		var game = Level(car: 2);
		float hp = game.playerHP;
		Place("Obstacle", LeftSide);
		Player.Frame();
		Assert.Equal(hp - 0.2f, game.playerHP, 3);
		Assert.InRange(Car.currentTrack, 23, 25);
		Assert.True(SoundManager.instance.hitSounds[0].isPlaying);
		Assert.False(game.pause);
	}

	[Fact]
	public void HeadOnSlowsAndCostsAHeartOnTheOppositeLaneOrAPillarItKills()
	{
		var game = Level(car: 2);
		float hp = game.playerHP;
		Place("Obstacle");
		Player.Frame();
		Assert.Equal(hp - 0.2f, game.playerHP, 3);
		Assert.InRange(Car.speedMultipler, 0.1f, 0.15f);
		Assert.False(game.pause);

		Die(Level(car: 3));
		Die(Level(car: 3), "Pillar");
		Assert.True(Shown("revive offer"));
	}

	[Fact]
	public void NitroSpeedsUpWidensTheViewAndDrainsTheGauge()
	{
		Level(prefs: () => PlayerPrefs.SetInt("ni", 1));
		float fov = Camera.main.fieldOfView;
		Press("nitro");
		Player.Wait(0.5f);
		Assert.True(Car.speedMultipler > 1 && Car.nitro < 1);
		Assert.True(Camera.main.fieldOfView > fov);
		Assert.True(SoundManager.instance.turboSound.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("ni"));
	}

	[Fact]
	public void NukeDestroysTheObstaclesAndTrucksLoseTheirWheels()
	{
		Level(prefs: () => PlayerPrefs.SetInt("nu", 1));
		var mobs = Object.FindObjectsOfType(typeof(MobBehaviour));
		var wheels = Engine.Scene.Where(g => g.name == "truck wheel").ToArray();
		Assert.NotEmpty(wheels);
		Press("nuke");
		Player.Wait(0.1f);
		Assert.All(mobs, m => Assert.True(m == null));
		Assert.All(wheels, w => Assert.True(w.transform.parent == null && w.GetComponent<Rigidbody>() != null && w.GetComponent<MeshCollider>().enabled));
		Assert.Equal(0, PlayerPrefs.GetInt("nu"));
	}

	[Fact]
	public void ReviveWithALifeBringsTheCarBackAndWithoutOneTheRunEnds()
	{
		var game = Level(car: 1, prefs: () => PlayerPrefs.SetInt("li", 2));
		foreach (var tag in new[] { "Obstacle", "Pillar" }) {
			Die(game, tag);
			Press("revive");
			float z = Z;
			Player.Wait(0.5f);
			Assert.Equal(0.6f, game.playerHP, 3);
			Assert.False(game.pause || Shown("revive offer"));
			Assert.True(Z > z + 1);
		}
		Assert.Equal(0, PlayerPrefs.GetInt("li"));

		Die(game);
		Player.Wait(0.2f);
		Assert.False(Player.Press("revive"));
		Player.Wait(5);
		Assert.True(GameManager.gameEnded);
	}

	[Fact]
	public void RocketsDestroyWhatTheyHitAndTurretRocketsHurt()
	{
		var game = Level(car: 3);
		var target = Place("Obstacle", new Vector3(0, 0, 8));
		Press("shoot");
		Player.Wait(0.3f);
		Assert.True(target == null);
		Assert.Equal(1, game.playerHP);

		Car.currentTrack = 14;
		Player.Wait(3);
		Assert.Equal(0.75f, game.playerHP, 3);
	}

	[Fact]
	public void AtNoHeartsTheRunEndsAndTheScoresAreSaved()
	{
		var game = Level(prefs: () => PlayerPrefs.SetInt("tg", 50));
		Die(game);
		Assert.Equal("5", Text("revive countdown"));
		int score = game.score, coins = game.coins;
		Player.Wait(5.5f);
		Assert.True(Shown("game over"));
		Assert.Equal(new[] { score, score, coins, 50 + coins }, new[] { "lsc", "hsc", "lg", "tg" }.Select(k => PlayerPrefs.GetInt(k)));
	}

	[Fact]
	public void ALowerScoreKeepsTheHighScore()
	{
		var game = Level(prefs: () => PlayerPrefs.SetInt("hsc", 100000));
		Die(game);
		Player.Wait(5.5f);
		Assert.Equal(100000, PlayerPrefs.GetInt("hsc"));
		Assert.True(PlayerPrefs.GetInt("lsc") < 100000);
	}

	[Fact]
	public void PauseResumeRestartAndHome()
	{
		var game = Level();
		Press("pause");
		float z = Z;
		Player.Wait(0.5f);
		Assert.Equal(z, Z);
		Assert.True(Shown("pause menu"));
		Assert.False(Shown("hud"));
		Press("resume");
		Player.Wait(0.5f);
		Assert.True(Z > z);
		Press("pause", "restart");
		Assert.NotSame(game, GameManager.instance);
		Press("pause", "home");
		Assert.True(Shown("menu"));
	}

	[Fact]
	public void WithSoundOffNoGameSoundPlaysAndTheUiIsMuted()
	{
		var game = Level(prefs: () => PlayerPrefs.SetInt("sound", 0));
		Player.Wait(3);
		Place("Obstacle", LeftSide);
		Player.Frame();
		Assert.True(game.coins > 0);
		Assert.False(SoundManager.instance.coin.isPlaying || SoundManager.instance.hitSounds[0].isPlaying);
		Assert.All(HUD.instance.uiPlaySounds, s => Assert.Equal(0, s.volume));
		GameManager.gameEnded = true;
		Player.Load("main menu");
		Assert.All(Engine.Scene.Select(g => g.GetComponent<UIPlaySound>()).Where(s => s != null && s.transform.root.name == "UI Root"), s => Assert.Equal(0, s.volume));
	}

	[Fact]
	public void TheRoadBendsAndTheHudSitsInFrontOfTheCamera()
	{
		Level();
		var curved = ((Material[])Resources.FindObjectsOfTypeAll(typeof(Material))).First(m => m.shader.name == "Custom/Curved lightmapped");
		float before = curved.GetVector("_QOffset").x;
		Player.Wait(1);
		Assert.NotEqual(before, curved.GetVector("_QOffset").x);
		Assert.Equal(Camera.main.transform, Player.Find("HUD anchor").transform.parent);
		Vector3 corner = Camera.main.WorldToViewportPoint(Player.Find("score corner").transform.position);
		Assert.InRange(corner.x, -0.01f, 1.01f);
		Assert.InRange(corner.y, -0.01f, 1.01f);
		Assert.Equal(Camera.main.nearClipPlane, corner.z, 2);
	}
}
