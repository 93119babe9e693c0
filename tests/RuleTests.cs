/*
 * Unit tests that check the game's classes directly instead of through the screens: the move log
 * format, the solver, level records and tutorial strings, server replies, localization lookup,
 * level grids and saved progress. Two helpers build cells and boards, and a char[,] extension
 * flattens a board so its cells can be compared.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/** The rules the jobs rest on, through the scripts' own classes. **/
public class RuleTests
{
	/// <summary>
	/// SPoint is compared by value later on, so a cell built here equals one parsed back from a
	/// string.
	/// </summary>
	static SPoint point(int inX, int inY, char inType)
	{
		SPoint aPoint = new SPoint();
		aPoint.x = inX;
		aPoint.y = inY;
		aPoint.type = inType;
		return aPoint;
	}

	/// <summary>
	/// The board is indexed [x, y] and every row is read as wide as the first; board("10","02")
	/// gives [1,1] = '2'.
	/// </summary>
	static char[,] board(params string[] inRows)
	{
		char[,] aPole = new char[inRows[0].Length, inRows.Length];
		for (int aY = 0; aY < inRows.Length; aY++)
			for (int aX = 0; aX < inRows[0].Length; aX++)
				aPole[aX, aY] = inRows[aY][aX];
		return aPole;
	}

	[Fact]
	public void LogGameStringKeepsMovesChapterAndLevel()
	{
		Host.Reset(false);
		LogGame aLog = new LogGame();
		aLog.mChapter = 4;
		aLog.mLevel = 2;
		aLog.addStep(new SPoint[] { point(0, 0, '1'), point(1, 0, '0'), point(2, 0, '1') }, false);
		aLog.addStep(new SPoint[] { point(3, 1, '2'), point(3, 2, '2') }, false);
		// Each cell is written as x,y,type, cells are joined by '|', moves by ';', and then
		// }chapter}level is appended.
		Assert.Equal("0,0,1|1,0,0|2,0,1;3,1,2|3,2,2}4}2", aLog.returnString());

		LogGame aBack = LogGame.createFromString(aLog.returnString());
		Assert.Equal(4, aBack.mChapter);
		Assert.Equal(2, aBack.mLevel);
		Assert.Equal(2, aBack.getLog().Count);
		Assert.Equal(point(3, 2, '2'), aBack.getLog()[1][1]);

		// A cell with only two parts makes the whole string fail to parse, and so does an empty
		// string.
		Assert.Null(LogGame.createFromString("0,0,1|1,0}0}0"));
		Assert.Null(LogGame.createFromString(string.Empty));
	}

	[Fact]
	public void SolverChainClearsASolvableBoardAndRefusesAnUnsolvableOne()
	{
		char[,] aPole = board("1020", "0120", "3300");
		SearchPaths aPaths = new SearchPaths(aPole);
		Assert.True(aPaths.calc());
		// The solution is a linked chain whose head holds no step, so the walk starts at its
		// mNextStep; each step lists its cells in mFigureUse.
		for (NextStep aStep = aPaths.mNextStep.mNextStep; aStep != null; aStep = aStep.mNextStep)
			for (CSpisk aCell = aStep.mFigureUse; aCell != null; aCell = aCell.mNext) {
				// A cell may hold its own type or an already cleared '0', so a line may pass over
				// emptied cells.
				Assert.True(aPole[aCell.mNS.x, aCell.mNS.y] == aCell.mNS.type || aPole[aCell.mNS.x, aCell.mNS.y] == '0');
				aPole[aCell.mNS.x, aCell.mNS.y] = '0';
			}
		// All 12 cells of the 4x3 board must be cleared after the steps are replayed in order.
		Assert.Equal(new string('0', 12), string.Concat(aPole.Cast()));
		// The column can only be cut after the row took its middle flower.
		Assert.True(new SearchPaths(board("100", "101", "100")).calc());

		// In both boards some pair of flowers cannot be joined, so calc returns false.
		Assert.False(new SearchPaths(board("1200", "0021")).calc());
		Assert.False(new SearchPaths(board("1212")).calc());
	}

	[Fact]
	public void LevelRecordsRoundTripAndTutorStringFollowsTheSolution()
	{
		SLevelData aData = new SLevelData(new SLevelData(3, 1, "0,0,1|1,1,1}0}0", "abc").getString());
		Assert.Equal(new object[] { 3, 1, "0,0,1|1,1,1}0}0", "abc", false }, new object[] { aData.chapter, aData.level, aData.data, aData.md5, aData.del });
		// A record with three '['-separated parts is read as deleted.
		Assert.True(new SLevelData("3[1[abc").del);

		SearchPaths aPaths = new SearchPaths(board("10", "01", "22"));
		Assert.True(aPaths.calc());
		string aTutor = LevelsData.getTutorDataString(aPaths.mNextStep);
		List<SPoint[]> aMoves = LogGame.createFromString(aTutor).getLog();
		Assert.Equal(2, aMoves.Count);
		Assert.Contains(aMoves, aMove => aMove.Length == 2 && aMove[0].type == '2' && aMove[1].type == '2');
		// On board ("10","01","22") the 1s sit at (0,0) and (1,1), so the second cell of that move
		// has x equal to y.
		Assert.Contains(aMoves, aMove => aMove.Length == 2 && aMove[0].type == '1' && aMove[1].x == aMove[1].y);
		// The hash covers the cells read row by row, so board("10","02") is hashed as "1002".
		Assert.Equal(Work.Md5Sum("1002"), LevelsData.getMD5Pole(board("10", "02")));
	}

	[Fact]
	public void ServerAnswersAreParsed()
	{
		EventSender aSaved = new EventSender(new Dictionary<string, string>());
		aSaved.ParseText("Turn saved!");
		// A "Turn saved!" reply yields no pairs, while "null" is read as uid=empty.
		Assert.Empty(aSaved.mParseData);

		EventSender aNull = new EventSender(new Dictionary<string, string>());
		aNull.ParseText("null");
		Assert.Equal("empty", aNull.mParseData["uid"]);

		EventSender aPairs = new EventSender(new Dictionary<string, string> { { "method", "turn" } });
		// The reply is split on '&' and '='; the trailing '&' adds nothing.
		aPairs.ParseText("uid=7&turn=3&");
		Assert.Equal(new Dictionary<string, string> { { "uid", "7" }, { "turn", "3" } }, aPairs.mParseData);
		// getBytes encodes the dictionary the sender was built with, not the parsed reply.
		Assert.Equal("method=turn", System.Text.Encoding.UTF8.GetString(aPairs.getBytes()));
	}

	[Fact]
	public void LocalizationFollowsDottedNamesAndPublicInheritance()
	{
		Localization.instance().setFileData("test", "<Texts><Base text=\"base\" x=\"1\" y=\"2\"/><Menu><play public=\"Base\" text=\"Play\"/></Menu></Texts>");
		// The path is dotted, and public="Base" inherits Base's attributes: y comes from Base
		// while text is overridden.
		System.Xml.XmlAttributeCollection aParam = Localization.instance().getParam("test", "Menu.play");
		Assert.Equal("Play", aParam["text"].Value);
		Assert.Equal("2", aParam["y"].Value);
		Assert.Equal("base", Localization.instance().getParam("test", "Base")["text"].Value);
		Assert.Null(Localization.instance().getParam("test", "Menu.stop"));
	}

	[Fact]
	public void LevelGridTakesWidthFromTheFirstLineAndSkipsMissingFiles()
	{
		Host.Reset(false);
		string aFile = Game.Resource("Levels/test/1.txt", "012\n345");
		try {
			XMLLevel aLevels = new XMLLevel(new TextAsset("<Data><Chapters><Chapter dir=\"test\"><Level file=\"none\"/><Level file=\"1\"/></Chapter><Chapter dir=\"c1\"><Level file=\"1\"/></Chapter></Chapters></Data>"));
			Assert.Equal(2, aLevels.getChaptersCount());
			// The level whose file does not exist is skipped, so chapter 0 counts only 1 level.
			Assert.Equal(1, aLevels.getLevelCountinChapter(0));
			aLevels.setChapterIndex(0);
			aLevels.setLevelIndex(0);
			Assert.Equal(new[] { 3, 2 }, new[] { aLevels.getPole().GetLength(0), aLevels.getPole().GetLength(1) });
			// getLevel takes x then y: the third character of the second line is '5'.
			Assert.Equal('5', aLevels.getLevel(2, 1));
		} finally {
			System.IO.File.Delete(aFile);
		}
	}

	[Fact]
	public void ProgressIsSavedLoadedAndKeptAcrossAChangedLevelCount()
	{
		Host.Reset(false);
		PlayGamesPlatform.Activate();
		PlayerData.instance().setStaticData(new XMLLevel(Resources.Load("GameData") as TextAsset));
		PlayerData.instance().setComplitedLevel(0, 1);
		// Switching to the full data keeps level (0,1) complete, and chapter 0 reads 1/3 with that
		// one level done.
		PlayerData.instance().setStaticData(new XMLLevel(Resources.Load("GameData_full") as TextAsset));
		Assert.True(PlayerData.instance().getComplitedLevel(0, 1));
		Assert.False(PlayerData.instance().getComplitedLevel(0, 2));
		Assert.Equal(1 / 3f, PlayerData.instance().getComplitedChapter(0));
		// A chapter index with no data reads 0.
		Assert.Equal(0, PlayerData.instance().getComplitedChapter(9));
	}
}

/// <summary>
/// Cast yields the board's cells with the last index changing fastest; the test that uses it only
/// checks that every cell is '0', so the order does not matter there.
/// </summary>
static class Extensions
{
	public static IEnumerable<char> Cast(this char[,] inPole)
	{
		foreach (char aChar in inPole)
			yield return aChar;
	}
}
