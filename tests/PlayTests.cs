/*
 * End-to-end xUnit tests that drive the game the way a player would, through the Game and Host
 * helpers. Each test starts the game, taps objects by name, and then checks what happened by
 * reading three things: the Screen dump of the scene tree, flower checks on board cells, and the
 * Printed log of sounds, ads and achievements. Player progress lives in the PlayerData singleton,
 * so any progress a test sets up is written there before the taps that depend on it. The last test
 * works on level data files directly and restores them in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/** The play loop through secondLive: chapters, levels, the board, the win and continue screens. **/
public class PlayTests
{
	[Fact]
	public void FirstPlayOpensTheTutorialWhoseHintsClearTheBoard()
	{
		// After Game.Start, play goes straight to Level 1 instead of the chapter list; the
		// StartPlayed tests show the chapter list.
		Game.Start();
		Game.Tap("b_play");
		Assert.Contains("\"Level 1\"", Game.Screen);
		// Each move is an array of cells, and the test uses the first and last cell of the first
		// move as the two ends of its line.
		List<SPoint[]> aMoves = Game.Moves(0, 0);
		SPoint aFirst = aMoves[0][0];
		SPoint aLast = aMoves[0][aMoves[0].Length - 1];
		Assert.True(Game.Hint(aFirst.x, aFirst.y));

		// Tapping the far end first does not advance the tutorial, so the hint stays on the start
		// cell.
		Game.TapCell(aLast);
		Assert.True(Game.Hint(aFirst.x, aFirst.y));
		Game.TapCell(aFirst);
		Assert.False(Game.Hint(aFirst.x, aFirst.y));
		Assert.True(Game.Hint(aLast.x, aLast.y));

		// Closing the line clears its flowers; the played move is then removed so Game.Play
		// replays only the rest.
		Game.TapCell(aLast);
		Assert.False(Game.HasFlower(aFirst.x, aFirst.y));
		aMoves.RemoveAt(0);
		Game.Play(aMoves);
		Assert.Contains("win_go(Clone)", Game.Screen);
	}

	[Fact]
	public void ChapterSelectShowsProgressAndOpensLevels()
	{
		Game.StartPlayed();
		// Marking one level of chapter 0 complete is what makes Meadow read 50% below.
		PlayerData.instance().setComplitedLevel(0, 0);
		Game.Tap("b_play");
		// Screen is an indented tree, so these expected strings must match its exact indentation.
		Assert.Contains("t_text \"Meadow\"\n              text \"Board 5x5\"\n              text \"50%\"", Game.Screen);
		Assert.Contains("t_text \"Garden\"\n              text \"Not started\"", Game.Screen);
		Game.Tap("b_6_6_1");
		Assert.Contains("g_board\n        text \"Field\"", Game.Screen);
		Game.Tap("b_back");
		// Two different names are in use: b_back leaves the level list and b__back leaves the
		// chapter list.
		Game.Tap("b__back");
		Assert.Contains("main_menu(Clone)", Game.Screen);
		Game.Tap("b_play");
		// Escape on the chapter list also returns to the main menu.
		Game.Escape();
		Assert.Contains("main_menu(Clone)", Game.Screen);
	}

	[Fact]
	public void LevelSelectNumbersLevelsScrollsAndOpensABoard()
	{
		Game.StartPlayed();
		PlayerData.instance().setComplitedLevel(0, 0);
		Game.Tap("b_play");
		Game.Tap("b_5_5_1");
		// The completed level 1 is listed under g_level_complete and level 2 under g_level_normal.
		Assert.Contains("g_level_complete\n        level *\n          text \"1\"\n      g_level_normal\n        level *\n          text \"2\"", Game.Screen);
		Transform aList = GameObject.Find("g_level_normal").transform;
		float aY = aList.localPosition.y;
		// A negative scroll moves the list down; Host.Run lets a frame pass so the move shows.
		Host.Scroll(-300);
		Host.Run(1);
		Assert.True(aList.localPosition.y < aY);
		Game.Tap("level", 2);
		Assert.Contains("\"Level 2\"", Game.Screen);
		Assert.Contains("Skin1(Clone)", Game.Screen);
	}

	[Fact]
	public void BoardCutsStraightClearLinesOnlyAndUndoes()
	{
		Game.StartPlayed();
		Game.OpenLevel("b_5_5_2", 0);
		// The output is read once here and discarded, so the sound checks below see only this
		// board's sounds.
		Game.Printed();
		// Cell names are 1-based row then column, while HasFlower takes 0-based x then y; o_4_3 is
		// HasFlower(2, 3).
		Game.Tap("o_1_1");
		Game.Tap("o_4_4");
		Game.Tap("o_1_1");
		Game.Tap("o_4_3");
		// Neither the long diagonal nor the bent pair cuts anything, so no scissor sound plays.
		Assert.DoesNotContain("scissor", Game.Printed());
		Assert.True(Game.HasFlower(0, 0) && Game.HasFlower(3, 3) && Game.HasFlower(2, 3));

		// This tap pairs with the o_4_3 selected before it, cutting (2,3) and (3,3) in one line.
		Game.Tap("o_4_4");
		string aSounds = Game.Printed();
		Assert.Contains("[sound] scissor", aSounds);
		Assert.Contains("[sound] flower", aSounds);
		Assert.False(Game.HasFlower(2, 3) || Game.HasFlower(3, 3));

		// Dragging along row 5 from column 1 to 3 cuts (0,4), (1,4) and (2,4) in one gesture.
		Assert.True(Host.Drag("o_5_1", "o_5_3"));
		Host.Run(3);
		Assert.False(Game.HasFlower(0, 4) || Game.HasFlower(1, 4) || Game.HasFlower(2, 4));
		// Undo restores only the last cut; (3,3) from the earlier cut stays empty.
		Game.Tap("b_undo");
		Assert.True(Game.HasFlower(0, 4) && Game.HasFlower(1, 4) && Game.HasFlower(2, 4));
		Assert.False(Game.HasFlower(3, 3));
	}

	[Fact]
	public void BoardButtonsRestartGoHomeAndSelect()
	{
		Game.StartPlayed();
		// The second argument is a 0-based level index, so 1 opens Level 2.
		Game.OpenLevel("b_5_5_1", 1);
		Game.Tap("o_1_1");
		Game.Tap("o_2_2");
		// The two taps clear (0,0), as the continue test shows, and restart puts it back.
		Game.Tap("b_restart");
		Assert.True(Game.HasFlower(0, 0));
		Game.Tap("b_select");
		Assert.Contains("Levels_ex(Clone)", Game.Screen);
		Game.Tap("level", 1);
		Game.Tap("b_home");
		Assert.Contains("main_menu(Clone)", Game.Screen);
	}

	[Fact]
	public void HelpOpensTheShopWithoutHelpsAndTheTutorialWithThem()
	{
		Game.StartPlayed();
		Game.OpenLevel("b_5_5_1", 1);
		Game.Tap("b_help");
		// With no helps owned, the help button opens the shop.
		Assert.Contains("Shop_ex(Clone)", Game.Screen);

		PlayerData.instance().setHelp(1);
		Game.Tap("b_back");
		Game.OpenLevel("b_5_5_2", 0);
		Game.Tap("b_help");
		SPoint aFirst = Game.Moves(1, 0)[0][0];
		Assert.True(Game.Hint(aFirst.x, aFirst.y));
		// Using the help marks the first move's start cell and lowers the count from 1 to 0.
		Assert.Equal(0, PlayerData.instance().getHelp());
		Game.Solve(1, 0);
		Assert.Contains("\"Well done!\"", Game.Screen);
	}

	[Fact]
	public void WinScreenKeepsTheLevelCompleteAndMovesOn()
	{
		Game.StartPlayed();
		Game.OpenLevel("b_5_5_1", 1);
		Game.Solve(0, 1);
		string aScreen = Game.Screen;
		foreach (string aText in new[] { "Well done!", "Level 2", "Meadow", "Points: 100" })
			Assert.Contains("\"" + aText + "\"", aScreen);
		string aPrinted = Game.Printed();
		Assert.Contains("[sound] levelComplited", aPrinted);
		Assert.Contains("ACHIEVEMENT_ID_8", aPrinted);
		// Next after Level 2 leads to the chapter list; after Level 1 (below) it opens Level 2.
		Game.Tap("b__next");
		Assert.Contains("chapters(Clone)", Game.Screen);

		// After a restart, Level 2 is still listed as complete, so completion is kept across
		// sessions.
		Game.Start(true);
		Game.Tap("b_play");
		Game.Tap("b_5_5_1");
		Assert.Contains("g_level_complete\n        level *\n          text \"2\"", Game.Screen);
		Game.Tap("level", 2);
		Game.Solve(0, 0);
		Game.Tap("b__next");
		Assert.Contains("\"Level 2\"", Game.Screen);
		Game.Solve(0, 1);
		// Replay reopens the same level.
		Game.Tap("b_replay");
		Assert.Contains("\"Level 2\"", Game.Screen);
		Game.Solve(0, 1);
		Game.Tap("b_select");
		Assert.Contains("Levels_ex(Clone)", Game.Screen);
	}

	[Fact]
	public void LevelLoadedLongAfterTheLastAdShowsAnInterstitial()
	{
		Game.StartPlayed();
		Game.OpenLevel("b_5_5_1", 0);
		// The first load after start shows no interstitial; only after Host.Run(121) does the next
		// load show one.
		Assert.DoesNotContain("interstitial", Game.Printed());
		Game.Tap("b_home");
		Host.Run(121);
		Game.OpenLevel("b_5_5_1", 0);
		Assert.Contains("[ads] interstitial shown", Game.Printed());
	}

	[Fact]
	public void ContinueShowsTheLeftBoardAndResumesIt()
	{
		Game.StartPlayed();
		Game.OpenLevel("b_5_5_1", 1);
		Game.Tap("o_1_1");
		Game.Tap("o_2_2");
		Game.Tap("b_home");
		Game.Tap("b_play");
		Assert.Contains("Continue(Clone)", Game.Screen);
		// The Continue screen shows the board as it was left: (0,0) cut, (2,0) still there.
		Assert.False(Game.HasFlower(0, 0));
		Assert.True(Game.HasFlower(2, 0));
		Game.Tap("b_continue");
		Assert.Contains("\"Level 2\"", Game.Screen);
		Assert.False(Game.HasFlower(0, 0) || Game.HasFlower(1, 1));

		Game.Tap("b_home");
		Game.Tap("b_play");
		// Choosing new goes to the chapter list; b_back on the Continue screen goes to the main
		// menu.
		Game.Tap("b_new");
		Assert.Contains("chapters(Clone)", Game.Screen);
		Game.Tap("b__back");
		Game.Tap("b_play");
		Game.Tap("b_back");
		Assert.Contains("main_menu(Clone)", Game.Screen);
	}

	[Fact]
	public void LevelCheckerSolvesEveryLevelAndReportsAnUnsolvableOne()
	{
		Host.Reset(false);
		// The tutorial file is emptied but its text is kept, so the finally block can always
		// restore it.
		string aFile = Path.Combine(Application.dataPath, "Resources", "LevelsTutorial.xml");
		string aKept = File.ReadAllText(aFile);
		try {
			File.WriteAllText(aFile, string.Empty);
			Program.BuildScene(new[] { "MainChecker" });
			Host.Run(2);
			// Running the checker scene writes the tutorial file again, and its text must match
			// what was there before.
			Assert.Equal(aKept, File.ReadAllText(aFile));

			// A one-level chapter whose 3x2 grid the checker cannot clear.
			Game.Resource("Levels/test/1.txt", "120\n021");
			Game.Resource("TestData.xml", "<Data><Chapters><Chapter dir=\"test\"><Level file=\"1\"/></Chapter></Chapters></Data>");
			Host.Reset(false);
			// Errors are captured into Game.Log so the checker's report can be read.
			System.Console.SetError(Game.Log = new StringWriter());
			new GameObject().AddComponent<MainChecker>().fileNameGameDataFull = "TestData";
			Host.Run(1);
			// The report numbers chapters and levels from 1.
			Assert.Contains("Chapter:1 Level:1 not passable", Game.Log.ToString());
		} finally {
			File.WriteAllText(aFile, aKept);
			// Game.Resource with empty text gives back the path, which is then deleted.
			File.Delete(Game.Resource("TestData.xml", string.Empty));
			File.Delete(Game.Resource("Levels/test/1.txt", string.Empty));
		}
	}
}
