using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	static int Coins => PlayerPrefs.GetInt("tg");
	static bool Enabled(string name) => Player.Find(name).GetComponent<UIButton>().isEnabled;

	[Fact]
	public void ButtonsOpenThePanelsAndHomeGoesBack()
	{
		Menu();
		Assert.True(Shown("menu"));
		Assert.False(Shown("bottom bar"));
		Press("play");
		Assert.True(Shown("car choice") && Shown("bottom bar"));
		foreach (var (button, panel) in new[] { ("upgrade", "upgrades"), ("get cash", "cash"), ("get free coins", "free coins"), ("get powerups", "powerups") }) {
			Press(button);
			Assert.True(Shown(panel) && Shown("bottom bar"), panel);
		}
		Press("home");
		Assert.True(Shown("menu"));
		Assert.False(Shown("bottom bar") || Shown("powerups"));
		Press("power-ups", "buy life");
		Assert.True(Shown("no cash"));
		Press("close");
		Assert.False(Shown("no cash"));
	}

	[Fact]
	public void DrivingModeButtonsSaveAndLightTheMode()
	{
		Menu();
		Press("accelerometer");
		Assert.Equal(0, PlayerPrefs.GetInt("steering"));
		Assert.True(Shown("accelerometer mark") && Shown("sound mark"));
		Assert.False(Shown("touch buttons mark"));
		PlayerPrefs.SetInt("sound", 0);
		Press("touch buttons");
		Assert.Equal(1, PlayerPrefs.GetInt("steering"));
		Assert.True(Shown("touch buttons mark"));
		Assert.False(Shown("accelerometer mark") || Shown("sound mark"));
		PlayerPrefs.SetInt("tg", 900);
		Press("wheel");
		Assert.Equal((2, 900), (PlayerPrefs.GetInt("steering"), Coins));
		Assert.True(Shown("wheel mark"));
		Assert.False(Shown("touch buttons mark"));
	}

	[Fact]
	public void CarChoiceUnlocksForCoinsAndPlayLoadsTheLevel()
	{
		Menu();
		PlayerPrefs.SetInt("tg", 15000);
		Press("play", "right");
		Assert.Equal("Car 1", Text("car"));
		Assert.Equal(3, Engine.Scene.Count(g => g.name.StartsWith("heart ") && g.activeInHierarchy));
		Assert.Equal("10000", Text("price"));
		Assert.False(Shown("race") || Enabled("upgrade"));
		Press("buy");
		Assert.Equal(5000, Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("car"));
		Assert.True(Shown("race") && Enabled("upgrade"));
		Assert.False(Shown("buy"));
		Press("right", "buy");
		Assert.True(Shown("no cash"));
		Assert.Equal(5000, Coins);
		Press("close", "left", "race");
		Assert.Equal(1, GameManager.instance.carIndex);
	}

	[Fact]
	public void CarChoiceWrapsRoundBothWays()
	{
		Menu();
		Press("play", "left");
		Assert.Equal("Car 3", Text("car"));
		Press("right");
		Assert.Equal("Car 0", Text("car"));
	}

	[Fact]
	public void UpgradesCostMoreEachLevelAndRaiseTheBars()
	{
		Menu();
		PlayerPrefs.SetInt("tg", 1500);
		Press("play", "upgrade");
		Assert.Equal("500", Text("speed cost"));
		Press("speed upgrade");
		Assert.Equal(1, PlayerPrefs.GetInt("c_us0"));
		Assert.Equal(1000, Coins);
		Assert.Equal("1000", Text("speed cost"));
		Player.Wait(1);
		Assert.Equal(0.35f, Player.Find("speed").GetComponent<UISprite>().fillAmount, 2);
		Press("speed upgrade", "handling upgrade");
		Assert.Equal(0, Coins);
		Assert.Equal(0, PlayerPrefs.GetInt("c_uh0"));
		Assert.True(Shown("no cash"));
	}

	[Fact]
	public void UpgradeStopsAtLevelFourAsMaxed()
	{
		Menu();
		PlayerPrefs.SetInt("tg", 5000);
		PlayerPrefs.SetInt("c_ub0", 3);
		Press("play", "upgrade");
		Assert.Equal("2000", Text("braking cost"));
		Press("braking upgrade");
		Assert.Equal(4, PlayerPrefs.GetInt("c_ub0"));
		Assert.Equal("   maxed", Text("braking cost"));
		Assert.False(Player.Find("braking upgrade").transform.FindChild("coin icon").gameObject.activeSelf);
		Press("braking upgrade");
		Assert.Equal(3000, Coins);
		Assert.Equal(4, PlayerPrefs.GetInt("c_ub0"));
		Assert.False(Shown("no cash"));
	}

	[Fact]
	public void PowerupsAreBoughtAtTheirPrices()
	{
		Menu();
		PlayerPrefs.SetInt("tg", 6000);
		Press("power-ups", "buy life", "buy nuke", "buy nitro");
		Player.Frame();
		Assert.Equal(0, Coins);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { "li", "nu", "ni" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal(new[] { "1", "1", "0" }, new[] { "lives count", "nukes", "coins" }.Select(Text));
		Press("buy nuke");
		Assert.True(Shown("no cash"));
		Assert.Equal(1, PlayerPrefs.GetInt("nu"));
	}

	[Fact]
	public void UnpaidCoinPackGrantsNothingAndLogsTheFailure()
	{
		Menu();
		Press("play", "get cash");
		Assert.Contains("Purchase failed", Logged(() => Press("coin_pack_1")));
		Assert.Equal(0, Coins);
	}

	[Fact]
	public void PaidCoinPacksGrantTheirContentsOnce()
	{
		Menu();
		Press("play", "get cash");
		foreach (string pack in new[] { "coin_pack_1", "coin_pack_2", "coin_pack_4", "remove_ads" }) {
			GoogleIAB.MarkPaid(pack);
			Press(pack);
		}
		Assert.Equal(12000 + 18000 + 32000, Coins);
		Assert.Equal(new[] { 5, 5, 5, 1 }, new[] { "li", "nu", "ni", "ra" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal("62000", Text("coins"));
		Press("coin_pack_4");
		Assert.Equal(62000, Coins);
	}

	[Fact]
	public void PurchasesOwnedAtStartAreConsumedAndGrantedOnce()
	{
		Menu();
		GoogleIAB.MarkOwned("coin_pack_3");
		GoogleIAB.init(PluginsConfig.googleKey);
		GoogleIAB.init(PluginsConfig.googleKey);
		Assert.Equal(25000, Coins);
		Assert.Equal(new[] { 1, 2, 1 }, new[] { "li", "nu", "ni" }.Select(k => PlayerPrefs.GetInt(k)));
	}

	[Fact]
	public void FreeCoinVideoPaysAndUsedButtonsAreDisabled()
	{
		Menu();
		Player.Load("main menu");
		Press("play", "get free coins");
		Assert.True(Enabled("video") && Enabled("facebook"));
		VungleController.instance.amount = 400;
		int atStart = -1;
		Action start = () => atStart = Coins;
		VungleAndroidManager.onAdStartEvent += start;
		Press("video");
		VungleAndroidManager.onAdStartEvent -= start;
		Assert.Equal((0, 400), (atStart, Coins));
		Assert.Contains("video ad of zone " + PluginsConfig.adColonyCarZoneId + " played", Logged(() => Press("facebook")));
		Press("home", "play", "get free coins");
		Assert.False(Enabled("video") || Enabled("facebook"));
	}

	[Fact]
	public void FreeCoinButtonsComeBackAfter23Hours()
	{
		Menu();
		PlayerPrefs.SetString("lastvid", DateTime.Now.AddHours(-23.1).ToString("O"));
		PlayerPrefs.SetString("lastfb", DateTime.Now.AddHours(-22.9).ToString("O"));
		Press("play", "get free coins");
		Assert.True(Enabled("video"));
		Assert.False(Enabled("facebook"));
	}

	[Fact]
	public void GameOverShowsTheRunAndEveryThirdGameOffersAVideo()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("hsc", 300);
		PlayerPrefs.SetInt("lsc", 120);
		PlayerPrefs.SetInt("lg", 7);
		GameManager.gameEnded = true;
		Player.Load("main menu");
		Assert.True(Shown("game over"));
		Assert.Equal(new[] { "300", "120", "7" }, new[] { "high score", "run score", "run coins" }.Select(Text));
		var offered = Enumerable.Range(0, 4).Select(i => {
			if (i > 0)
				Player.Load("main menu");
			return Shown("watch for cash");
		});
		Assert.Equal(new[] { true, false, false, true }, offered.ToArray());
	}

	[Fact]
	public void ShopSelectsBuysAndAcceptsCars()
	{
		Menu();
		Press("shop");
		Assert.True(Shown("shop screen"));
		Assert.False(Shown("main screen"));
		Press("car1");
		Assert.True(Shown("car 1 selected") && Shown("shop buy"));
		Press("car1");
		Assert.True(Shown("shop screen"));
		Press("shop buy");
		Assert.Equal(1, PlayerPrefs.GetInt("c_u1"));
		Press("car1");
		Assert.Equal(1, PlayerPrefs.GetInt("car"));
		Assert.True(Shown("main screen"));
		Assert.False(Shown("shop screen"));
	}

	[Fact]
	public void ShopPowerupsToggleAndAreBoughtForTheCurrentCarAndKeyPClearsProgress()
	{
		Menu();
		Press("shop", "shield");
		Assert.Equal("shield", Player.Find("ON").transform.parent.name);
		Press("shield");
		Assert.False(Shown("ON"));
		Player.Key("p");
		Assert.Equal(0, PlayerPrefs.GetInt("c_u0"));
		Press("car1", "car0", "double score", "shop buy");
		Assert.Equal(1, PlayerPrefs.GetInt("d_u"));
		Assert.False(Shown("shop buy"));
		Press("shop play");
		Player.Frame();
		Assert.NotNull(GameManager.instance);
	}

	[Fact]
	public void MenuBendMaterialsChangeOverTime()
	{
		Menu();
		var bend = ((Material[])Resources.FindObjectsOfTypeAll(typeof(Material))).First(m => m.shader.name == "Custom/bend spec");
		float before = bend.GetVector("_QOffset").x;
		Player.Wait(1);
		Assert.NotEqual(before, bend.GetVector("_QOffset").x);
		Assert.Equal(200f, bend.GetFloat("_Dist"));
	}
}
