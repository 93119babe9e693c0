/*
 * Keeps tutorial records by chapter and level, read from the LevelsTutorial resource and written
 * to Resources/LevelsTutorial.xml, with records split by ']'. getMD5Pole fingerprints a level grid
 * so a caller can spot a stale record, and getTutorDataString turns a solver's step chain into a
 * record's data string.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LevelsData
{
    public string fileGameData = "LevelsTutorial.xml";
    /// <summary>
    /// Joins whole records, and must differ from SLevelData's field separator '[' so that both
    /// splits stay unambiguous.
    /// </summary>
    static public char separatorLevels = ']';
    private Dictionary<int, Dictionary<int, SLevelData>> mChapters = new Dictionary<int, Dictionary<int, SLevelData>>();
    
    public LevelsData()
    {
        TextAsset textAsset = Resources.Load("LevelsTutorial") as TextAsset;
        // A piece that does not split into four fields is still parsed and stored, but it is
        // flagged del so that save leaves it out.
        string[] levels = textAsset.text.Split(separatorLevels);
        for (int i = 0; i < levels.Length; ++i)
        {
            setData(new SLevelData(levels[i]));
        }
    }


    /// <summary>
    /// Reads cells row by row with the first index outermost, so a 2x2 grid a,b / c,d becomes
    /// "abcd" before hashing, and any changed cell changes the hash.
    /// </summary>
    public static string getMD5Pole(char[,] inPole)
    {
        string pole = string.Empty;
        int lenHoriz = inPole.GetLength(0);
        int lenVertic = inPole.GetLength(1);
        for (int i = 0; i < lenHoriz; ++i)
        {
            for (int j = 0; j < lenVertic; ++j)
            {
                pole += inPole[i, j];
            }
        }
        return Work.Md5Sum(pole);
    }

    public SLevelData getData(int inChapter, int inLevel)
    {
        if (!mChapters.ContainsKey(inChapter))
            return null;
        if (!mChapters[inChapter].ContainsKey(inLevel))
            return null;
        return mChapters[inChapter][inLevel];
    }
    /// <summary>
    /// Creates the chapter map on first use, and a record with an existing chapter and level
    /// replaces the old one.
    /// </summary>
    public void setData(SLevelData inData)
    {
        if (!mChapters.ContainsKey(inData.chapter))
            mChapters.Add(inData.chapter, new Dictionary<int, SLevelData>());

        if (!mChapters.ContainsKey(inData.chapter))
            mChapters[inData.chapter].Add(inData.level, inData);
        else 
            mChapters[inData.chapter][inData.level] = inData;
    }

    /// <summary>
    /// Rebuilds the file text by joining every record not flagged del with ']', putting the
    /// separator only between records.
    /// </summary>
    private string getDataString()
    {
        string str = string.Empty;
        foreach(Dictionary<int, SLevelData> chapter in mChapters.Values)
        {
            foreach (SLevelData data in chapter.Values)
            {
                if (data.del)
                    continue;
                if (str != string.Empty)
                    str += separatorLevels;
                str += data.getString();
            }
        }

        return str;
    }

    public void save()
    {
        FileStream fs = File.Create(Application.dataPath + "/Resources/" + fileGameData);
        byte[] buf = (new UTF8Encoding(true)).GetBytes(getDataString());
        fs.Write(buf, 0, buf.Length);
        fs.Close();
    }

    /// <summary>
    /// Starts at the step after inNS, logs one point array per step, and stops at the first step
    /// that has no figure.
    /// </summary>
    public static string getTutorDataString(NextStep inNS)
    {
        LogGame log = new LogGame();
        NextStep ns = inNS.mNextStep;
        while (ns != null && ns.mFigureUse != null)
        {
            CSpisk cSpisk = ns.mFigureUse;
            int count = 0;
            CSpisk c = cSpisk;
            while (c != null)
            {
                c = c.mNext;
                ++count;
            }
            SPoint[] points = new SPoint[count];
            count = 0;
            while (cSpisk != null)
            {
                points[count].x = cSpisk.mNS.x;
                points[count].y = cSpisk.mNS.y;
                points[count].type = cSpisk.mNS.type;
                ++count;
                cSpisk = cSpisk.mNext;
            }
            log.addStep(points, false);
            ns = ns.mNextStep;
        }
        return log.returnString();
    }
}
