/*
 * Loads a puzzle set from XML, where the first "Chapters" element holds chapter nodes with a "dir"
 * attribute and each chapter node holds level nodes with a "file" attribute, and turns each
 * level's text file into a character grid. Callers pick a grid with setChapterIndex and then
 * setLevelIndex, and only then read it through getLevel or getPole.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class XMLLevel {
	private XmlDocument mXML;
	
	private int mNowChapter;
	private int mNowLevel;
	private SLevel mSLevel;
	
	private List<SChapter> mChapters = new List<SChapter>();
	public XMLLevel(TextAsset inTextAssets, string inDirectory = "Levels/") {
		mXML= new XmlDocument();
		mXML.LoadXml(inTextAssets.text);
		
		XmlNode chapter = mXML.DocumentElement.SelectNodes("Chapters").Item(0);
		foreach (XmlNode iNodeChapter in chapter)
		{	
			SChapter iChapter = new SChapter();
			iChapter.mDir = string.Empty;
			// An empty "dir" leaves mDir empty, so level paths become inDirectory plus the file
			// name.
			if(iNodeChapter.Attributes["dir"].Value.Length > 0) {
				iChapter.mDir = iNodeChapter.Attributes["dir"].Value + "/";
			}
			iChapter.mLevels = new List<SLevel>();
			mChapters.Add(iChapter);
			
			foreach (XmlNode iNodeLevel in iNodeChapter.ChildNodes)
			{
				SLevel iLevel = new SLevel();
				
				TextAsset iTextAsset = Work.getResourseTextFile(inDirectory + iChapter.mDir + iNodeLevel.Attributes["file"].Value) as TextAsset;
				
				// A level whose file does not load is skipped, so the remaining levels in that
				// chapter move down one index.
				if(!iTextAsset) {
					continue;
				}
				
				// The grid width comes from the first line and the height from the line count, so
				// every row is expected to be as long as the first. For example, "ab\ncd\n" gives
				// a 2 by 3 grid whose last row stays empty.
				string[] iLines = iTextAsset.text.Split(System.Convert.ToChar(10));
				
				iLevel.mPole = new char[ iLines[0].Length, iLines.Length];
				
				char[] iChars = iTextAsset.text.ToCharArray();
				int iIndexX = 0;
				int iIndexY = 0;
				foreach(char iChar in iChars) {
					// A newline starts the next row, so in "ab\ncd" the 'c' lands at [0, 1].
					if(System.Convert.ToByte(iChar) == 10) {
						iIndexY++;
						iIndexX = 0;
					}
					else {
						iLevel.mPole[iIndexX, iIndexY] = iChar;
						iIndexX++;
					}
				}
				
				iChapter.mLevels.Add(iLevel);
			}
		}
	}
	/// <summary>
	/// Only stores the index; the current grid changes only when setLevelIndex is called
	/// afterwards.
	/// </summary>
	public void setChapterIndex(int inIndex) {
		mNowChapter = inIndex;
	}
	public void setLevelIndex(int inIndex) {
		mNowLevel = inIndex;
		refreshPointNow();
	}
	
	void refreshPointNow() {
		mSLevel = mChapters[mNowChapter].mLevels[mNowLevel];
	}
	public char getLevel(int inX, int inY) {
		return mSLevel.mPole[inX, inY];
	}
	public char[,] getPole() {
		return mSLevel.mPole;
	}
	public int getChaptersCount() {
		return mChapters.Count;
	}
	public int getLevelCountinChapter(int inChapter) {
		return mChapters[inChapter].mLevels.Count;
	}
}

/**
 * Глава: папка уровней и их поля.
 **/
public class SChapter {
	public string mDir;
	public List<SLevel> mLevels;
}

/**
 * Уровень: поле [x, y] из символов цветов.
 **/
public class SLevel {
	public char[,] mPole;
}
