/*
 * Keeps the ordered list of cuts made on one level, together with its chapter and level, and
 * converts it to and from one line of text. Each cut is an array of cell points. Adding or
 * removing a step writes that text through PlayerData as the unfinished game, so the saved state
 * follows every move. createFromString rebuilds a log without saving.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LogGame
{
    private List<SPoint[]> mLog;

    public LogGame()
    {
        mLog =new List<SPoint[]>();
    }

    private static char mDelimetr = ';';
    private static char mDelimetr1 = '|';
    private static char mDelimetr2 = ',';
    private static char mSeparatorVars = '}';

    public int mChapter;
    public int mLevel;

    public void addStep(SPoint[] inStep, bool inSave)
    {
        mLog.Add(inStep);
        if (inSave)
        {
            PlayerData.instance().saveGameNotComplited(returnString());    
        }
    }

    public void addStep(SPoint[] inStep)
    {
        addStep(inStep, true);
    }

    public SPoint[] removeLast()
    {
        if (mLog.Count == 0)
        {
            return null;
        }
        SPoint[] aE = mLog[mLog.Count - 1];
        mLog.Remove(aE);
        PlayerData.instance().saveGameNotComplited(returnString());
        return aE;
    }

    public List<SPoint[]> getLog()
    {
        return mLog;
    }

    /// <summary>
    /// Steps are joined by ';' and the points inside a step by '|'. Each point is written as
    /// x,y,type separated by ','. Then '}' goes before the chapter and again before the level.
    /// Example: steps {(1,2,a),(1,3,a)} and {(0,0,b)} in chapter 0, level 3 give
    /// "1,2,a|1,3,a;0,0,b}0}3".
    /// </summary>
    public string returnString()
    {
        string aCon = string.Empty;
        int aMaxSteep = mLog.Count;
        for (int aIndexSteep = 0; aIndexSteep < aMaxSteep; aIndexSteep++)
        {
            if (aCon != string.Empty)
            {
                aCon += mDelimetr;
            }
            string aStep = string.Empty;
            for (int aIndex = 0; aIndex < mLog[aIndexSteep].Length; aIndex++)
            {
                if (aStep != string.Empty)
                {
                    aStep += mDelimetr1;
                }
                aStep +=
                    Convert.ToString(mLog[aIndexSteep][aIndex].x)
                    + mDelimetr2
                    + Convert.ToString(mLog[aIndexSteep][aIndex].y)
                    + mDelimetr2
                    + Convert.ToString(mLog[aIndexSteep][aIndex].type);
            }
            aCon += aStep;
        }
        aCon += mSeparatorVars + Convert.ToString(mChapter);
        aCon += mSeparatorVars + Convert.ToString(mLevel);
        return aCon;
    }

    public static LogGame createFromString(string inStr)
    {
        // aSplits[0] holds the steps, aSplits[1] the chapter and aSplits[2] the level. A log with
        // no steps was written with an empty step part. That part splits into a single one-field
        // point, fails the three-field check below and returns null.
        string[] aSplits = inStr.Split(mSeparatorVars);
        LogGame aLogGame = new LogGame();
        string aData = aSplits[0];
        string[] aLogs = aData.Split(mDelimetr);
        for (int aIndexSteep = 0; aIndexSteep < aLogs.Length; aIndexSteep++)
        {
            string[] aSteep = aLogs[aIndexSteep].Split(mDelimetr1);
            SPoint[] aSP = new SPoint[aSteep.Length];
            for (int aIndex = 0; aIndex < aSteep.Length; aIndex++)
            {
                string[] aPoint = aSteep[aIndex].Split(mDelimetr2);
                if (aPoint.Length != 3)
                {
                    Debug.Log("Error read LogDATA_Level");
                    return null;
                }
                SPoint aSPoint = new SPoint();
                aSPoint.x = Convert.ToInt32(aPoint[0]);
                aSPoint.y = Convert.ToInt32(aPoint[1]);
                aSPoint.type = Convert.ToChar(aPoint[2]);
                aSP[aIndex] = aSPoint;
            }
            // false keeps the rebuild from overwriting the saved game.
            aLogGame.addStep(aSP, false);
        }
        aLogGame.mChapter = Convert.ToInt32(aSplits[1]);
        aLogGame.mLevel = Convert.ToInt32(aSplits[2]);
        return aLogGame;
    }
}
