/*
 * One tutorial record holds a chapter, a level, solver data and a grid hash, stored as text with
 * the fields joined by '['.
 */
using System;

public class SLevelData
{
    static public char separatorLevelsData = '[';
    public SLevelData(int inChapter, int inLevel, string inData, string inMD5)
    {
        data = inData;
        level = inLevel;
        chapter = inChapter;
        md5 = inMD5;
    }
    public SLevelData(string[] inLevelsData)
    {
        setData(inLevelsData);
    }
    public SLevelData(string inLevelsData)
    {
        setData(inLevelsData.Split(separatorLevelsData));
    }


    /// <summary>
    /// Writes the fields in the order setData reads them, so chapter 0 and level 3 give
    /// "0[3[data[hash".
    /// </summary>
    public string getString()
    {
        return string.Empty + chapter + separatorLevelsData + level + separatorLevelsData + data + separatorLevelsData + md5;
    }



    public void setData(string[] inLevelsData)
    {
        // Anything other than exactly four fields marks the record del instead of filling it, and
        // non-numeric chapter or level text makes Convert.ToInt32 throw.
        if (inLevelsData.Length == 4)
        {
           chapter = Convert.ToInt32(inLevelsData[0]);
           level = Convert.ToInt32(inLevelsData[1]);
           data = inLevelsData[2];
           md5 = (inLevelsData[3]);
        }
        else
            del = true;
        
    }
    public string data;
    public int level;
    public int chapter;
    public string md5;
    public bool del = false;
}
