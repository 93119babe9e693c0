/*
 * Runs one level. It builds the board from a layout prefab, keeps each cell's LogicFlower in a
 * grid and turns taps into cuts of straight runs of one type. A first tap selects a flower and
 * highlights the reachable runs. A second tap, or releasing over a matching flower, tries the cut
 * to it. Each cut is logged in LogGame, which saves the unfinished game, and is animated by a
 * Scissor. When the last animation ends on an empty board, fEndGame is raised.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Pole : MonoBehaviour
{

    public event EventHandler fEndGame;
    public event EventHandler fMainMenu;
    public event EventHandler fSelectLevel;
    public event EventHandler fHelp;
    public event EventHandler fTutor;
    public event EventHandler2 fRestart;

    public GameObject[] Flowers;
    public GameObject FallingBall;
    public GameObject mScissor;

    public GameObject Maket;
    public GameObject mSelection;
    public GameObject mLine;
    public GameObject mStalk;

    public int indexChapter;
    public int indexLevel;

    public XMLLevel mXMLLevel;

    private LogicFlower[,] mPole;
    private GameObject mSceneMaket;
    private LogicFlower mActiveFlower;
    private LogicFlower mSActiveFlower;

    /// <summary>
    /// The moves of this level. setLogGame must supply it before Start to resume a game; otherwise
    /// Start creates it.
    /// </summary>
    private LogGame aLogGame;

    /// <summary>
    /// Number of Scissor animations still running. The end-of-level check waits until it reaches
    /// zero.
    /// </summary>
    private int mCountAnimation;

    public bool mActivePole = true;

    public void setLogGame(LogGame inLogGame)
    {
        aLogGame = inLogGame;
    }

    private void Start()
    {
        LogicFlower.mLLine = mLine;
        LogicFlower.mLSelection = mSelection;
        // Without a log this is a fresh game: chapter and level come from the inspector fields and
        // it is saved at once. With a log, the log's chapter and level override those fields.
        if (aLogGame == null)
        {
            aLogGame = new LogGame();
            aLogGame.mChapter = indexChapter;
            aLogGame.mLevel = indexLevel;
            PlayerData.instance().saveGameNotComplited(aLogGame.returnString());
        }
        else
        {
            indexChapter = aLogGame.mChapter;
            indexLevel = aLogGame.mLevel;

        }
        preStartPole();
        GameObject aText;
        aText = Work.addText(base.transform, Localization.instance().getParam("Texts", "Pole.chapter" + indexChapter));

        aText = Work.addText(base.transform, Localization.instance().getParam("Texts", "Pole.level"));
        TextMesh aTextMesh = aText.GetComponent<TextMesh>();
        aTextMesh.text += (indexLevel + 1);
        if (mTutorActive)
        {

            showNextStep();
        }
    }

    private string aStr = string.Empty;

    private void Update()
    {
    }

    private bool mTutorActive;

    private bool mTutorBegin = true;
    private List<SPoint[]> mLevelData;

    /// <summary>
    /// Loads the level's stored solution as a list of steps. Each step's first and last points are
    /// the two taps the tutorial asks for. The chapter and level must already be set, and the call
    /// must come before Start for the first hint to show.
    /// </summary>
    public void setTutor()
    {
        mTutorActive = true;
        LevelsData aData = new LevelsData();
        mLevelData = LogGame.createFromString(aData.
            getData(indexChapter, indexLevel).data).getLog();
        
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(100f, 10f, 280f, 30f), aStr);
    }

    /// <summary>
    /// Puts back the flowers of the last logged cut from their recorded types; removeLast has
    /// already saved the shorter log. Nothing happens when no cut is logged.
    /// </summary>
    private void undo()
    {
        SPoint[] aPoints = aLogGame.removeLast();
        if (aPoints == null)
        {
            return;
        }
        foreach (SPoint aPoint in aPoints)
        {
            mPole[aPoint.x, aPoint.y].setFlower(getFlowerChared(aPoint.type), mStalk);
        }

        setSelected(null);
        checkStep();
    }
    private void onButton(KButton inTarget)
    {
        switch (inTarget.name)
        {
            case "b_help":
            {
                if (PlayerData.instance().decHelp())
                {
                    fTutor();
                    LogicGameCenter.setAchievement(6);
                }
                else
                {
                    fHelp();
                }
                break;
            }
            case "b_home":
            {
                fMainMenu();
                break;
            }
            case "b_restart":
            {
                fRestart(indexChapter, indexLevel);
                break;
            }
            case "b_select":
            {
                fSelectLevel();
                break;
            }
            case "b_undo":
            {
                undo();
                break;
            }
        }

    }

    private void preStartPole()
    {
        mXMLLevel.setChapterIndex(indexChapter);
        mXMLLevel.setLevelIndex(indexLevel);
        mSceneMaket = Instantiate(Maket) as GameObject;
        mSceneMaket.transform.parent = base.transform;
        mSceneMaket.transform.localPosition = new Vector3(0, 0, 0);

        Vector3 aBush = mSceneMaket.transform.Find("g_bush").localPosition;
        aBush.z = -6;

        mSceneMaket.transform.Find("g_bush").localPosition = aBush;

        Work.removeChildrenNamed(mSceneMaket, Flowers);
        Work.removeChildNamed(mSceneMaket, mScissor);
        Work.removeChildNamed(mSceneMaket, FallingBall);

        // A display-only pole, with mActivePole false, loses its buttons. An active pole routes
        // button clicks to onButton.
        List<KButton> aButtons = CusButton.setFindButtons(mSceneMaket.transform);
        for (int aIndex = 0; aIndex < aButtons.Count; aIndex++)
        {
            if (!mActivePole)
            {
                Destroy(aButtons[aIndex].gameObject);
            }
            else
            {
                aButtons[aIndex].OnClick += new KButton.EventHandler1(onButton);
            }
        }

        mScissor = Resources.Load("MaxScene/Animation/Scissors1") as GameObject;
        FallingBall = Resources.Load("MaxScene/Animation/rotation1") as GameObject;

        bool aNext = true;
        bool aScan = true;
        int aThX = 1;
        int aThY = 1;

        int aMaxX = 0;
        int aMaxY = 0;

        // Cells are children named o_<row>_<column>, counted from 1. The scan walks a row until a
        // name is missing, then starts the next row; a row whose first cell is missing ends the
        // scan. Example: two rows of three cells stop at o_1_4 and o_2_4, then o_3_1 ends the scan
        // with aMaxX 3 and aMaxY 2.
        while(aScan)
        {
            Transform aCell = mSceneMaket.transform.Find("o_" + aThY + "_" + aThX);
            if (aCell != null)
            {
                // Each cell is made transparent and given a collider and a LogicFlower, so it
                // takes input while only its flower shows.
                Color aColor = aCell.gameObject.renderer.material.color;
                aColor.a = 0f;
                aCell.gameObject.renderer.material.color = aColor;
                aCell.gameObject.AddComponent<BoxCollider2D>();
                aCell.gameObject.AddComponent<LogicFlower>();
                if (aThX > aMaxX)
                {
                    aMaxX = aThX;
                }
                if (aThY > aMaxY)
                {
                    aMaxY = aThY;
                }
            }
            else
            {
                if (aNext)
                {
                    aNext = false;
                    if (aThX == 1)
                    {
                        aScan = false;
                    }
                }
            }
            if (aNext)
            {
                aThX++;
            }
            else
            {
                aNext = true;
                aThX = 1;
                aThY++;
            }
        }
        // Grid x is column−1 and y is row−1. A position inside the rectangle without a cell is
        // logged and left null.
        mPole = new LogicFlower[aMaxX, aMaxY];
        for (int aXPol = 0; aXPol < aMaxX; aXPol++)
        {
            for (int aYPol = 0; aYPol < aMaxY; aYPol++)
            {
                Transform aCell = mSceneMaket.transform.Find("o_" + (aYPol + 1) + "_" + (aXPol + 1));
                if (aCell != null)
                {
                    LogicFlower aLF = aCell.gameObject.GetComponent<LogicFlower>();
                    mPole[aXPol, aYPol] = aLF;
                    // Each cell starts with the prefab matching the level's type character at that
                    // position.
                    aLF.setFlower(getFlowerChared(mXMLLevel.getLevel(aXPol, aYPol)), mStalk);
                    aLF.fMouseDown +=  new LogicFlower.EventHandler1(onMouseDownCell);
                    aLF.fMouseOver +=  new LogicFlower.EventHandler1(onMouseOverCell);
                    aLF.fMouseUp += new LogicFlower.EventHandler1(onMouseUpCell);
                    aLF.setXY(aXPol, aYPol);
                }
                else
                {
                    Debug.Log("ERROR! Not found pivot in scene");
                }
            }
        }
        // Every cell a logged cut touched gets setDelete, empty gaps included.
        List<SPoint[]> aLog = aLogGame.getLog();
        for (int aIndex = 0; aIndex < aLog.Count; aIndex ++ )
        {
            SPoint[] aSP = aLog[aIndex];
            for (int aSPIndex = 0; aSPIndex < aSP.Length; aSPIndex++)
            {
                mPole[aSP[aSPIndex].x, aSP[aSPIndex].y].setDelete();
            }
        }

        if (!mActivePole)
        {
            Destroy(mSceneMaket.transform.Find("g_buttons").gameObject);
            for (int aXPol = 0; aXPol < aMaxX; aXPol++)
            {
                for (int aYPol = 0; aYPol < aMaxY; aYPol++)
                {
                    Destroy(mPole[aXPol, aYPol]);
                }
            }
            
        }
        else
        {
            checkStep();
        }
    }

    /// <summary>
    /// Compares a type character with the third character of each Flowers prefab name. Returns null
    /// when none matches.
    /// </summary>
    private GameObject getFlowerChared(char inChar)
    {
        foreach (GameObject aFlower in Flowers)
        {
            if (aFlower.name[2].ToString() == inChar.ToString())
            {
                return aFlower;
            }
        }
        return null;
    }

    private void showNextTap()
    {
    }

    /// <summary>
    /// mTutorBegin picks which end of the first remaining solution step gets the hint: its first
    /// point before the start tap, its last point after it. Without data, mTutorBegin is cleared
    /// and no hint is shown.
    /// </summary>
    private void showNextStep()
    {
        if (mLevelData == null)
        {
            mTutorBegin = false;
            return;
        }
        if (mLevelData.Count > 0)
        {
            SPoint aAlgoritem;
            if (mTutorBegin)
            {
                aAlgoritem = mLevelData[0][0];
            }
            else
            {
                aAlgoritem = mLevelData[0][mLevelData[0].Length - 1];
            }
            mPole[aAlgoritem.x, aAlgoritem.y].showPressHere();
        }

    }

    /// <summary>
    /// While a flower is selected, this remembers the last hovered cell of the same type as the
    /// drag target.
    /// </summary>
    private void onMouseOverCell(LogicFlower inGO)
    {
        if (mActiveFlower != null && inGO.getType() == mActiveFlower.getType())
        {
            mSActiveFlower = inGO;
        }
    }

    /// <summary>
    /// Releasing over a remembered cell other than the selected one counts as a tap on it, so a
    /// drag acts like two taps.
    /// </summary>
    private void onMouseUpCell(LogicFlower inGO)
    {
        if (mActiveFlower != null && mActiveFlower != mSActiveFlower)
        {
            onMouseDownCell(mSActiveFlower);
        }
    }

    private void onMouseDownCell(LogicFlower inGO)
    {
        
        // In tutorial mode, taps on any cell but the expected one are ignored. After the start tap
        // the hint moves to the step's end. After the end tap the step is dropped and the next
        // step's start is shown.
        if (mTutorActive && mLevelData.Count > 0)
        {
            SPoint aAlgoritem;
            if (mTutorBegin)
            {
                aAlgoritem = mLevelData[0][0];
            }
            else
            {
                aAlgoritem = mLevelData[0][mLevelData[0].Length - 1];
            }
            
            if (inGO.getX() != aAlgoritem.x || inGO.getY() != aAlgoritem.y)
            {
                return;
            }
            mPole[aAlgoritem.x, aAlgoritem.y].delPressHere();
            if (!mTutorBegin)
            {
                mLevelData.RemoveAt(0);

            }
            mTutorBegin = !mTutorBegin;
            showNextStep();
        }
        // Tapping the selected flower again deselects it. Otherwise the tap is tried as the end of
        // a cut from the selected flower, and if no cut happens the tapped cell becomes the new
        // selection.
        if (mActiveFlower == inGO)
        {
            setSelected(null);
        }
        else

            if (!doItBoom(inGO, mActiveFlower))
        {
            setSelected(inGO);
        }
            else
            {
                setSelected(null);
                checkStep();
            }

    }

    private void checkStep()
    {
    }

    private void cancelSelection()
    {
        int aX, aY;
        int aMaxX = mPole.GetLength(0);
        int aMaxY = mPole.GetLength(1);
        for (aX = 0; aX < aMaxX; aX++)
        {
            for (aY = 0; aY < aMaxY; aY++)
            {
                mPole[aX, aY].setSelect(false);
            }
        }
    }
    /// <summary>
    /// Clears old highlights, then selects inGO unless it is null or empty. In each of eight
    /// directions it marks the cells up to the farthest flower of its type that can be reached
    /// across empty cells.
    /// </summary>
    private void setSelected(LogicFlower inGO)
    {
        if (mActiveFlower != null)
        {
            cancelSelection();
        }
        mActiveFlower = inGO;
        if (mActiveFlower != null)
        {
            if (mActiveFlower.getType() == '0')
            {
                mActiveFlower = null;
                return;
            }
            mActiveFlower.setSelect(true);

            int aX = mActiveFlower.getX();
            int aY = mActiveFlower.getY();

            // Direction offsets, each with its sprite angle. Even indexes are straight and odd
            // ones diagonal, which aIndex % 2 passes on to setSecLine.
            int[] aStepX = { -1, -1, 0, 1, 1, 1, 0, -1 };
            int[] aStepY = { 0, 1, 1, 1, 0, -1, -1, -1 };
            int[] aRotate = { 0, 45, 90, 135, 180, -135, -90, -45 };

            for (int aIndex = 0; aIndex < aStepX.Length; aIndex++)
            {
                List<LogicFlower> aList = new List<LogicFlower>();
                aList.Add(mActiveFlower);
                int aThX = aX + aStepX[aIndex];
                int aThY = aY + aStepY[aIndex];
                bool aBingo = false;
                // The ray stops at the grid edge or at the first flower of another type.
                while (aThX >= 0 && aThX < mPole.GetLength(0) && aThY >= 0 && aThY < mPole.GetLength(1) && (mPole[aThX, aThY].getType() == '0' || mPole[aThX, aThY].getType() == mActiveFlower.getType()))
                {
                    aList.Add(mPole[aThX, aThY]);
                    if (mPole[aThX, aThY].getType() == mActiveFlower.getType())
                    {
                        aBingo = true;
                    }

                    

                    aThX += aStepX[aIndex];
                    aThY += aStepY[aIndex];
                }
                if (aBingo)
                {
                    aBingo = false;
                    // The walk runs back from the far end, and highlighting starts at the last
                    // matching flower, so empty cells beyond it stay unmarked. Example: right of
                    // an 'a' at x 2 lie an empty cell at 3, an 'a' at 4, an empty cell at 5, then
                    // a 'b'. Cells 4 and 3 are marked; 5 is not.
                    for (int aIndexList = aList.Count - 1; aIndexList >= 1; aIndexList--)
                    {
                        if (aList[aIndexList].getType() == mActiveFlower.getType())
                        {
                            aBingo = true;
                        }

                        if (aBingo)
                        {
                            aList[aIndexList].setSelect(true, aRotate[aIndex]);
                            aList[aIndexList].setSecLine(Vector3.Distance(aList[aIndexList - 1].transform.position, aList[aIndexList].transform.position), aIndex % 2);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// inBegin is the selected flower and inEnd the tapped one. Only horizontal, vertical or exact
    /// diagonal pairs give a nonzero aMaxCount. Any other pair, or the same cell, returns false
    /// with nothing changed.
    /// </summary>
    private bool doItBoom(LogicFlower inEnd, LogicFlower inBegin)
    {
        if (inEnd == null || inBegin == null || inEnd.getType() == '0' || inBegin.getType() == '0')
        {
            return false;
        }
        int aXBegin = inBegin.getX();
        int aYBegin = inBegin.getY();
        int aXEnd = inEnd.getX();
        int aYEnd = inEnd.getY();
        int aDX = aXEnd - aXBegin;
        int aDY = aYEnd - aYBegin;
        int aStepX = 0;
        if (aDX != 0)
        {
            aStepX = aDX / Mathf.Abs(aDX);
        }
        int aStepY = 0;
        if (aDY != 0)
        {
            aStepY = aDY / Mathf.Abs(aDY);
        }

        int aMaxCount = 0;
        // Example: (1,1) to (4,4) gives dx = dy = 3, steps of 1 and 1, aMaxCount 3, and cells
        // (1,1), (2,2), (3,3), (4,4).
        if (Mathf.Abs(aDX) == Mathf.Abs(aDY) || aDY == 0)
        {
            aMaxCount = Mathf.Abs(aDX);
        }
        else if (aDX == 0)
        {
            aMaxCount = Mathf.Abs(aDY);
        }
        if (aMaxCount > 0)
        {
            LogicFlower[] aLines = new LogicFlower[aMaxCount + 1];
            // The whole run is checked before anything changes. A flower of another type anywhere
            // on it, the tapped end included, rejects the cut.
            for (int aIndex = 0; aIndex <= aMaxCount; aIndex++)
            {
                aLines[aIndex] = mPole[aXBegin + aIndex * aStepX, aYBegin + aIndex * aStepY];
                if (aLines[aIndex].getType() != inBegin.getType() && aLines[aIndex].getType() != '0')
                {
                    return false;
                }
            }
            SPoint[] aSPoint = new SPoint[aLines.Length];

            int aCount = 0;
            List<GameObject> aPathItems = new List<GameObject>();
            // Every cell of the run is logged with its current type, empty ones as '0', so undo
            // can restore the exact line. Only cells holding flowers hand their objects to the
            // animation.
            foreach (LogicFlower aLine in aLines)
            {
                SPoint aS;
                aS = new SPoint();
                aS.type = aLine.getType();
                aS.x = aLine.getX();
                aS.y = aLine.getY();

                aSPoint[aCount] = aS;
                aCount++;
                if (aS.type != '0')
                {
                    aPathItems.Add(aLine.getAndRemoveFlower());
                }
                aLine.setBoom();
            }
            aLogGame.addStep(aSPoint);
            doAnim(aPathItems);
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each cut gets its own Scissor on a new child object. The counter rises here and falls in
    /// endAnimation.
    /// </summary>
    private void doAnim(List<GameObject> inPathKill)
    {
        GameObject aObj = new GameObject();
        aObj.transform.parent = base.transform;

        Scissor aScissor = aObj.AddComponent<Scissor>();
        aScissor.mScissor = mScissor;
        aScissor.mPathKill = inPathKill;
        aScissor.fEndAnim +=  new Scissor.EventHandler(endAnimation);
        mCountAnimation++;
    }

    /// <summary>
    /// The board is checked only when the last running animation ends. Any non-empty cell means
    /// play goes on; otherwise fEndGame is raised.
    /// </summary>
    private void endAnimation(Scissor inTarget)
    {
        mCountAnimation--;
        if (mCountAnimation == 0)
        {
            int aX, aY;
            int aMaxX = mPole.GetLength(0);
            int aMaxY = mPole.GetLength(1);
            for (aX = 0; aX < aMaxX; aX++)
            {
                for (aY = 0; aY < aMaxY; aY++)
                {
                    LogicFlower aLF = mPole[aX, aY];
                    if (aLF.getType() != '0')
                    {
                        return;
                    }
                }
            }
            fEndGame();
        }
    }

    // Delegates

    public delegate void EventHandler();
    public delegate void EventHandler2(int inChapter, int inLevel);
}
