using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/** Starts the game as the player does, and drives it with taps. **/
static class Game
{
	public static StringWriter Out;
	public static StringWriter Log;

	/** The first scene, run past the splash; inKeepPrefs keeps the store, as a restart does. **/
	public static void Start(bool inKeepPrefs = false)
	{
		Host.Reset(inKeepPrefs);
		typeof(Localization).GetField("_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Console.SetOut(Out = new StringWriter());
		Console.SetError(Log = new StringWriter());
		Program.BuildScene(new string[0]);
		Host.Run(2);
	}

	/** A new store whose tutorial was already played. **/
	public static void StartPlayed()
	{
		Host.Reset(false);
		PlayerData.instance().setFirstStart(false);
		Start(true);
	}

	public static void Tap(string inName, int inNumber = 1)
	{
		Assert.True(Host.Tap(inName, inNumber), "nothing to tap named " + inName);
		Host.Run(2);
	}

	public static void Escape()
	{
		Host.Escape();
		Host.Run(2);
	}

	public static string Screen { get { return Host.Show(); } }

	/** Output since the last call. **/
	public static string Printed()
	{
		string aText = Out.ToString();
		Out.GetStringBuilder().Clear();
		return aText;
	}

	public static Transform Cell(int inX, int inY)
	{
		return GameObject.Find("o_" + (inY + 1) + "_" + (inX + 1)).transform;
	}

	public static bool HasFlower(int inX, int inY)
	{
		return Cell(inX, inY).Find("fl1") || Cell(inX, inY).Find("fl2") || Cell(inX, inY).Find("fl3") || Cell(inX, inY).Find("fl4");
	}

	/** The cell holds the "press here" hint. **/
	public static bool Hint(int inX, int inY)
	{
		foreach (Transform aChild in Children(Cell(inX, inY)))
			if (aChild.Find("SparkleParticlesSecondary"))
				return true;
		return false;
	}

	public static List<Transform> Children(Transform inParent)
	{
		List<Transform> aList = new List<Transform>();
		for (int aInt = 0; aInt < inParent.childCount; aInt++)
			aList.Add(inParent.GetChild(aInt));
		return aList;
	}

	/** From the main menu to a level's board. **/
	public static void OpenLevel(string inChapterButton, int inLevel)
	{
		Tap("b_play");
		Tap(inChapterButton);
		Tap("level", inLevel + 1);
	}

	/** The level checker's recorded solution of a level. **/
	public static List<SPoint[]> Moves(int inChapter, int inLevel)
	{
		return LogGame.createFromString(new LevelsData().getData(inChapter, inLevel).data).getLog();
	}

	public static void TapCell(SPoint inPoint)
	{
		Tap("o_" + (inPoint.y + 1) + "_" + (inPoint.x + 1));
	}

	/** Taps each move's first cell, then its last. **/
	public static void Play(List<SPoint[]> inMoves)
	{
		foreach (SPoint[] aMove in inMoves) {
			TapCell(aMove[0]);
			TapCell(aMove[aMove.Length - 1]);
		}
	}

	public static void Solve(int inChapter, int inLevel)
	{
		Play(Moves(inChapter, inLevel));
	}

	/** A file under the Resources beside the build, removed by the caller. **/
	public static string Resource(string inPath, string inText)
	{
		string aFile = Path.Combine(Application.dataPath, "Resources", inPath);
		Directory.CreateDirectory(Path.GetDirectoryName(aFile));
		File.WriteAllText(aFile, inText);
		return aFile;
	}
}
