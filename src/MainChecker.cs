/*
 * Walks every level once, one per frame, checking that each stored tutorial record still matches
 * its grid. When the record is missing or its grid hash differs, the path solver runs again. A
 * passable level gets a fresh record, an unpassable one logs an error, and the records file is
 * saved either way before moving on.
 */
using UnityEngine;

public class MainChecker : MonoBehaviour
{

    private XMLLevel mXMLLevel;
    private int mIndexChapter = 0;
    private int mIndexLevel = 0;

    private LevelsData mLevelsData;


    public string fileNameGameData = "GameData";
    public string fileNameGameDataFull = "GameData_full";

	// Use this for initialization
	void Start()
    {
        mXMLLevel = new XMLLevel(Resources.Load(fileNameGameDataFull) as TextAsset, "Levels/");
        mXMLLevel.setChapterIndex(mIndexChapter);
        mXMLLevel.setLevelIndex(mIndexLevel);
        mLevelsData = new LevelsData();
	}
	
	// Update is called once per frame
	void Update()
    {
        // Once every chapter is done, the index sits at the chapter count, so later frames do
        // nothing.
        if (mIndexChapter >= mXMLLevel.getChaptersCount())
            return;
        SLevelData data = mLevelsData.getData(mIndexChapter, mIndexLevel);
        string md5 = LevelsData.getMD5Pole(mXMLLevel.getPole());
        
        if (data == null || data.md5 != md5)
        {
            SearchPaths sp = new SearchPaths(mXMLLevel.getPole());
            if (sp.calc())
            {
                string dataTuturString = LevelsData.getTutorDataString(sp.mNextStep);
                data = new SLevelData(mIndexChapter, mIndexLevel, dataTuturString , md5);

                mLevelsData.setData(data);
            }
            else
            {
                Debug.LogError("Tester! In Chapter:" + (1 + mIndexChapter) + " Level:" + (1 + mIndexLevel)+ " not passable");
            }
            mLevelsData.save();
        }
        mIndexLevel++;
        // After a chapter's last level, the index moves to level 0 of the next chapter; past the
        // final chapter it saves and stops.
        if (mIndexLevel >= mXMLLevel.getLevelCountinChapter(mIndexChapter))
        {
            mIndexLevel = 0;
            ++mIndexChapter;
            if (mIndexChapter >= mXMLLevel.getChaptersCount())
            {
                mIndexChapter = mXMLLevel.getChaptersCount();
                mLevelsData.save();
                return;
            }
            mXMLLevel.setChapterIndex(mIndexChapter);
        }
        mXMLLevel.setLevelIndex(mIndexLevel);
    }
}
