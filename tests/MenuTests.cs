/*
 * Drives the game as a player would and checks what it shows and prints. Each test calls
 * Game.Start, which resets the host, captures standard output and error, builds the first scene
 * and runs two seconds of frames. It then taps objects by name, and each tap runs two more
 * seconds. Checks read Game.Screen, the indented dump where a trailing * marks a tappable object
 * and quotes hold texts, and Game.Printed, the output since the last read.
 */
using System;
using UnityEngine;
using Xunit;

/** The start and the menu screens, as SplashScreen and secondLive start them. **/
public class MenuTests
{
	/// <summary>
	/// Each name must appear followed by " *", which Host.Show appends only to an object with a
	/// BoxCollider2D, so these must be tappable, not just present.
	/// </summary>
	static readonly string[] cMenu = { "b_play", "b_settings", "b_information", "b_leaderboard", "b_shop", "b_othergames", "b_facebook", "b_twitter" };

	static void assertMenu()
	{
		Assert.Contains("main_menu(Clone)", Game.Screen);
	}

	[Fact]
	public void StartShowsTheMainMenuAndPlaysMusic()
	{
		Game.Start();
		foreach (string aButton in cMenu)
			Assert.Contains(aButton + " *", Game.Screen);
		Assert.Contains("\"More games\"", Game.Screen);
		Assert.Contains("g_logo_en", Game.Screen);
		Assert.DoesNotContain("g_logo_ru", Game.Screen);
		// Nothing has called Printed yet, so this reads all output since Game.Start redirected the
		// console, the two startup seconds included.
		Assert.Contains("[sound] musicBackGround", Game.Printed());
	}

	[Fact]
	public void SettingsAreKeptAcrossARestartAndSoundOffSilencesClicks()
	{
		Game.Start();
		Game.Tap("b_settings");
		Game.Tap("cb_music");
		Game.Tap("cb_sound");
		Game.Tap("b__back");
		assertMenu();

		// Start(true) keeps the PlayerPrefs file while Host.Reset drops the cached values, so the
		// settings toggled above are read back from disk as after a real restart.
		Game.Start(true);
		Assert.DoesNotContain("[sound]", Game.Printed());
		Game.Tap("b_settings");
		Assert.DoesNotContain("[sound] click", Game.Printed());
		Assert.Contains("cb_sound *\n        g_normal_off", Game.Screen);
		Game.Escape();
		assertMenu();
	}

	[Fact]
	public void ShopItemsAskTheStoreWhichRefuses()
	{
		Game.Start();
		string[] aItems = { "b_help", "b_all_help", "b_noads", "b_extra", "b_all" };
		for (int aIndex = 0; aIndex < aItems.Length; aIndex++) {
			Game.Tap("b_shop");
			Assert.Contains("\"Ten helps\"", Game.Screen);
			Game.Tap(aItems[aIndex]);
			// Purchase numbers run from 2, so b_help at index 0 expects "purchase 2" and b_all at
			// index 4 expects "purchase 6".
			Assert.Contains("[store] purchase " + (aIndex + 2) + " asked: refused", Game.Printed());
			assertMenu();
		}
		Game.Tap("b_shop");
		Game.Tap("b_back");
		assertMenu();
	}

	[Fact]
	public void InformationShowsItsTextsAndReturns()
	{
		Game.Start();
		Game.Tap("b_information");
		foreach (string aText in new[] { "How to play", "Tap a flower,", "then one of its colour", "on its row, column or diagonal.", "The scissors cut the line.", "Clear the board to win." })
			Assert.Contains("\"" + aText + "\"", Game.Screen);
		Game.Tap("b_back");
		assertMenu();
		Game.Tap("b_information");
		Game.Escape();
		assertMenu();
	}

	[Fact]
	public void LeaderboardFacebookAndTwitterButtons()
	{
		Game.Start();
		Game.Printed();
		Game.Tap("b_leaderboard");
		Assert.Contains("[leaderboard]", Game.Printed());
		Game.Tap("b_facebook");
		Assert.Contains("[facebook] feed: Flower puzzle | Cut the flowers | I am cutting flowers in a puzzle game! | https://example.com/flowers.png", Game.Printed());
		Game.Tap("b_twitter");
		Assert.Contains("[url] https://twitter.com/intent/tweet?text=I%20am%20cutting%20flowers%20in%20a%20puzzle%20game%21", Game.Printed());
	}

	[Fact]
	public void BannerShowsUnlessTheNoAdsFlagIsSet()
	{
		Game.Start();
		Assert.Contains("[ads] banner shown", Game.Printed());

		// Reset(false) empties PlayerPrefs and deletes its file before the flags are set, and
		// Start(true) then keeps the file instead of deleting it.
		Host.Reset(false);
		PlayerData.instance().setNonAd(true);
		PlayerData.instance().setFirstStart(false);
		Game.Start(true);
		string aAds = Game.Printed();
		// This compares last positions, so a banner shown during startup passes as long as a hide
		// comes after it. With no hide at all, LastIndexOf gives -1 and the check fails.
		Assert.True(aAds.LastIndexOf("[ads] banner hidden") > aAds.LastIndexOf("[ads] banner shown"));
		Host.Run(125);
		Game.OpenLevel("b_5_5_1", 0);
		Assert.DoesNotContain("[ads]", Game.Printed());
	}

	[Fact]
	public void RussianSystemLanguageGivesRussianTextsAndLogo()
	{
		Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
		try {
			Game.Start();
			Assert.Contains("\"Другие игры\"", Game.Screen);
			Assert.Contains("g_logo_ru", Game.Screen);
			Assert.DoesNotContain("g_logo_en", Game.Screen);
		} finally {
			Environment.SetEnvironmentVariable("LANG", null);
		}
	}

	[Fact]
	public void EscapeOnTheMainMenuQuits()
	{
		Game.Start();
		Game.Escape();
		Assert.True(Host.Quit);
		Assert.Contains("[quit]", Game.Printed());
	}

	[Fact]
	public void BackgroundLoopsItsAnimationWithTheAzureUnderIt()
	{
		Game.Start();
		Assert.Contains("g_sky\n    g_azure(Clone)", Game.Screen);
		Host.Run(30);
		Animation aAnimation = GameObject.Find("g_sky").GetComponent<Animation>();
		Assert.True(aAnimation.isPlaying);
		Assert.InRange(aAnimation["Take 001"].time, 0, 2);
	}

	[Fact]
	public void ActiveGameButtonsLogAndHelpBackReachesItsSubscriber()
	{
		Game.Start();
		Host.Reset(false);
		// Game.Start has already redirected the console and reset Localization. Reset then empties
		// its scene, so the ActiveGame scene stands alone.
		Program.BuildScene(new[] { "ActiveGame" });
		Host.Run(1);
		foreach (string aLabel in new[] { "Continue", "New Game", "Back" }) {
			Assert.Contains("[button] " + aLabel, Game.Screen);
			Game.Log.GetStringBuilder().Clear();
			// This sets the pressed label for one frame, during whose OnGUI GUI.Button returns
			// true for that label only.
			Host.Gui(aLabel);
			Assert.Contains("Ta-da!", Game.Log.ToString());
		}

		Host.Reset(false);
		bool aBack = false;
		new GameObject().AddComponent<Help>().fBack += () => aBack = true;
		Host.Run(1);
		Host.Gui("Back");
		Assert.True(aBack);
	}
}
