/*
 * Stores player progress and options in PlayerPrefs through a lazily created singleton. Level
 * completion lives in memory as one bool array per chapter, sized by setStaticData from the level
 * layout, which must run before any completion query. Each change is saved as one string and
 * checked for Game Center achievements.
 */
using System;
using System.Text;
using UnityEngine;

struct SDlevels
{
    public bool[] complited;
}

public class PlayerData
{
    static private PlayerData _inst;
    private PlayerData()
    {
        _inst = this;
    }

    static string mNameLevels = "levels_data";
    static string mNameLogData = "log_data";
    static string mNameHelp = "help";
    static string mNameTutor = "first_start";
    static string mAdMod = "mAdMod";
    static string mExtra = "mExtra";
    /// <summary>
    /// A level is written as mYes when completed and mNo otherwise, and chapters are joined by
    /// mSeparat.
    /// </summary>
    static char mYes = '1';
    static char mNo = '0';
    static char mSeparat = '|';

    
	public static PlayerData instance()
	{
		if (_inst == null)
			new PlayerData();
		return _inst;
	}
    public bool getFirstStart()
    {
        // No stored flag means the tutorial has never run, so a fresh install counts as a first
        // start.
        if(!PlayerPrefs.HasKey(mNameTutor))
            return true;

        return PlayerPrefs.GetInt(mNameTutor) == 1;
    }
    public void setFirstStart(bool inBool)
    {
        PlayerPrefs.SetInt(mNameTutor, inBool ? 1 : 0);
    }
    
    SDlevels[] mLevelComplited;
    public void setStaticData(XMLLevel inXMLLevel)
    {
        int countChapter = inXMLLevel.getChaptersCount();
        mLevelComplited = new SDlevels[countChapter];
        for (int i = 0; i < countChapter; ++i)
        {
            int countLevel = inXMLLevel.getLevelCountinChapter(i);
            mLevelComplited[i].complited = new bool[countLevel];
        }

        loadData();
    }

    /// <summary>
    /// Parses the saved string, so "110|01" marks levels 0 and 1 of chapter 0 and level 1 of
    /// chapter 1. Extra chapters or levels in the string are ignored and missing ones stay false,
    /// so a changed layout still loads.
    /// </summary>
    public void loadData()
    {
        if (PlayerPrefs.HasKey(mNameLevels))
        {
            string str = PlayerPrefs.GetString(mNameLevels);
            string[] arrChp = str.Split(mSeparat);
            int count1 = mLevelComplited.Length;
            for (int i = 0; i < count1 && i < arrChp.Length; ++i)
            {
                int count2 = arrChp[i].Length;
                for (int j = 0; j < count2 && j < mLevelComplited[i].complited.Length; ++j)
                {
                    mLevelComplited[i].complited[j] = (arrChp[i][j] == mYes);
                }
            }
        }
    }

    public void setComplitedLevel(int inChapter, int inLevel)
    {
        mLevelComplited[inChapter].complited[inLevel] = true;
		Debug.Log(inChapter+"-"+inLevel);
		saveData();
    }
    public bool getComplitedLevel(int inChapter, int inLevel)
    {
        return mLevelComplited[inChapter].complited[inLevel];
    }

    public string getGameNotComplited()
    {
        if (!PlayerPrefs.HasKey(mNameLogData))
            return string.Empty;
        return PlayerPrefs.GetString(mNameLogData);
    }
    public void saveGameNotComplited(string inData)
    {
        PlayerPrefs.SetString(mNameLogData, inData);
    }

    public float getComplitedChapter(int inChapter)
    {
        int count = 0;
        if (inChapter >= mLevelComplited.Length)
            return 0;
        int lc = mLevelComplited[inChapter].complited.Length;
        for (int i = 0; i < lc; ++i)
        {
            if (mLevelComplited[inChapter].complited[i])
                count++;
        }
        // Returns the fraction of levels done, so 3 of 12 gives 0.25; a chapter with no levels
        // gives 0/0f, which is NaN.
        return count / (lc * 1f);
    }


    public void saveData()
    {
        string str = string.Empty;
        int count1 = mLevelComplited.Length;
		int countComplited = 0;
        bool first = true;
        bool second = true;
        bool three = true;
        bool fourth = true;
        // One pass builds the save string, counts completed levels and clears each group flag when
        // a level in its chapters is still open.
        for (int i = 0; i < count1; ++i)
        {
            if (str != string.Empty)
                str += mSeparat;
            int count2 = mLevelComplited[i].complited.Length;
            for (int j = 0; j < count2; ++j)
            {
                str += mLevelComplited[i].complited[j] ? mYes : mNo;
				if (mLevelComplited[i].complited[j])
					countComplited++;
				else 
				{
						if (i == 0 || i == 1)
							first = false;
						else if (i == 2 || i == 3)
							second = false;
						else if (i == 4 || i == 5)
							three = false;
						// Any open level in any chapter clears fourth, so it holds only when
						// everything is complete.
						fourth = false;
				}
            }
        }
        PlayerPrefs.SetString(mNameLevels, str);



        // Only exact totals count: 100 and 500 award achievements 1 and 5, and each is reported
        // once because setAchievement checks its PlayerPrefs key.
        if (countComplited == 100)
            LogicGameCenter.setAchievement(1);
        else if (countComplited == 500)
            LogicGameCenter.setAchievement(5);

        // The chapter pairs 0-1, 2-3 and 4-5 award 2, 3 and 4; a pair with no levels or absent
        // chapters leaves its flag true.
        if (first)
            LogicGameCenter.setAchievement(2);
        if (second)
            LogicGameCenter.setAchievement(3);
        if (three)
            LogicGameCenter.setAchievement(4);
        if (fourth)
            LogicGameCenter.setAchievement(7);
    }

    public int getHelp()
    {
        if (!PlayerPrefs.HasKey(mNameHelp))
            return 0;
        return PlayerPrefs.GetInt(mNameHelp);
    }

    /// <summary>
    /// Returns false without writing when no help is left; otherwise it spends one and stores the
    /// rest.
    /// </summary>
    public bool decHelp()
    {
        int h = getHelp();
        if (h == 0)
            return false;
        h--;
        PlayerPrefs.SetInt(mNameHelp, h);
        return true;
    }

    public void setHelp(int inHelp)
    {
        PlayerPrefs.SetInt(mNameHelp, inHelp);
    }

    public void setNonAd(bool inBool)
    {
        PlayerPrefs.SetInt(mAdMod, inBool ? 1 : 0);
    }

    /// <summary>
    /// GetInt returns 0 for a missing key, so both the ads-off and extra settings read false until
    /// they are set.
    /// </summary>
    public bool getNonAd()
    {
        return PlayerPrefs.GetInt(mAdMod) == 1;
    }

    public void setExtra(bool inBool)
    {
        PlayerPrefs.SetInt(mExtra, inBool ? 1 : 0);
    }

    public bool getExtra()
    {
        return PlayerPrefs.GetInt(mExtra) == 1;
    }
}
