/*
 * Depth-first search for an order of cuts that empties a grid of type characters, where '0' is an
 * empty cell. Each NextStep owns a private copy of the grid and a list of candidate lines, CSpisk
 * chains of points. calculate applies one line, prunes the list and tries every remaining valid
 * line in a child built from the reduced grid. The first branch that empties the grid wins. The
 * moves are read by following mNextStep and each node's mFigureUse.
 */
using System.Collections.Generic;
using UnityEngine;

public class NextStep
{
    private char[,] mPole;
    private List<CSpisk> mFigure;
    public static int mDeep = 0;
    public static List<int> mDeepList;
    private int mMaxX;
    private int mMaxY;
    public CSpisk mFigureUse;
    public static int maxVar = 0;
    public NextStep mNextStep;

    public NextStep(char[,] inPole, List<CSpisk> inFigure)
    {
        mPole = inPole;

        mMaxX = inPole.GetLength(0);
        mMaxY = inPole.GetLength(1);

        // The copy keeps a child's cuts out of the parent's grid when the search backs out of a
        // branch.
        mPole = new char[mMaxX, mMaxY];
        for (int aX = 0; aX < mMaxX; aX++)
        {
            for (int aY = 0; aY < mMaxY; aY++)
            {
                mPole[aX, aY] = inPole[aX, aY];
            }
        }
        mFigure = inFigure;
    }

    /// <summary>
    /// Only the list is new. The CSpisk objects are shared, so mValid flags set by one node's
    /// getFigures are seen through every list.
    /// </summary>
    private List<CSpisk> cloneList(List<CSpisk> inSpisk)
    {
        List<CSpisk> aSpisk = new List<CSpisk>();
        inSpisk.ForEach(aS =>
                            {
                                aSpisk.Add(aS);
                            });
        return aSpisk;
    }

    /// <summary>
    /// A line may be cut only if none of its cells holds a different flower and at least two cells
    /// still hold its own type. Cells already emptied in between are allowed. On success every cell
    /// of the line becomes '0'.
    /// </summary>
    private bool mapDel(CSpisk inSpisk, char[,] inPole)
    {
        CSpisk aSpisk = inSpisk;
        int aCount = 0;
        while (aSpisk != null)
        {
            char aChar = mPole[aSpisk.mNS.x, aSpisk.mNS.y];
            if (aChar == aSpisk.mNS.type && aChar != '0')
            {
                aCount++;
            }
            else if (aChar != '0')
            {
                return false;
            }
            aSpisk = aSpisk.mNext;
        }
        if (aCount > 1)
        {
            aSpisk = inSpisk;
            while (aSpisk != null)
            {
                mPole[aSpisk.mNS.x, aSpisk.mNS.y] = '0';
                aSpisk = aSpisk.mNext;
            }
            return true;
        }
        return false;
    }

    private bool checkNull(char[,] inPole)
    {
        for (int aX = 0; aX < mMaxX; aX++)
        {
            for (int aY = 0; aY < mMaxY; aY++)
            {
                if (inPole[aX, aY] != '0')
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool calculate(CSpisk inNow)
    {
        if (!mapDel(inNow, mPole))
        {
            return false;
        }
        mFigure.Remove(inNow);
        mFigureUse = inNow;

        // This line emptied the grid. maxVar counts such finishes across the whole search.
        if(checkNull(mPole))
        {
            maxVar ++;
            return true;
        }

        bool aReturn = false;

        getFigures();
        // If the lines left cannot together cover every remaining flower, no order of them clears
        // the grid, so the branch stops.
        if (!checkFree())
        {
            return false;
        }

        int aMax = mFigure.Count;
        for (int aIndex = 0; aIndex < aMax; aIndex++)
        {
            CSpisk aN = mFigure[aIndex];
            if (aN.mValid)
            {
                List<CSpisk> aSpisk = cloneList(mFigure);
                NextStep aNextStep = new NextStep(mPole, aSpisk);
                // The search stops at the first child that clears its grid, so only one solution
                // chain is kept.
                if (aNextStep.calculate(aN))
                {
                    aReturn = true;
                    mNextStep = aNextStep;
                    return true;
                }
            }
        }

        return aReturn;
    }

    /// <summary>
    /// Works on a scratch copy of the grid. It drops lines whose ends no longer hold their flowers,
    /// then blanks every flower the rest could reach. True means nothing was left uncovered.
    /// mFigure itself shrinks as well.
    /// </summary>
    public bool checkFree()
    {
        char[,] aPole = new char[mMaxX, mMaxY];
        for (int aX = 0; aX < mMaxX; aX++)
        {
            for (int aY = 0; aY < mMaxY; aY++)
            {
                aPole[aX, aY] = mPole[aX, aY];
            }
        }

        for (int aIndex = mFigure.Count - 1; aIndex >= 0; aIndex--)
        {
            CSpisk aN = mFigure[aIndex];
            bool aFirst = aPole[aN.mNS.x, aN.mNS.y] == aN.mNS.type;
            while (aN.mNext != null)
            {
                aN = aN.mNext;
            }
            // A line is cut from its first recorded flower to its last, so it is dropped once either
            // end is gone; a flower between them that an earlier cut took does not drop it.
            if (!aFirst || aPole[aN.mNS.x, aN.mNS.y] != aN.mNS.type)
            {
                mFigure.Remove(mFigure[aIndex]);
            }
        }

        for (int aIndex = mFigure.Count - 1; aIndex >= 0; aIndex--)
        {
            CSpisk aN = mFigure[aIndex];
            while (aN != null)
            {
                if (aN.mNS.type != '0')
                {
                    aPole[aN.mNS.x, aN.mNS.y] = '0';
                }
                aN = aN.mNext;
            }
        }
        return checkNull(aPole);
    }

    public bool startCalc()
    {
        // Resets the static counters so a new top-level search starts from zero.
        mDeepList = new List<int>();
        getFigures();

        maxVar = 0;

        bool aReturn = false;
        int aMax = mFigure.Count;
        for (int aIndex = 0; aIndex < aMax; aIndex++ )
        {
            CSpisk aN = mFigure[aIndex];
            if (aN.mValid)
            {

                List<CSpisk> aSpisk = cloneList(mFigure);

                NextStep aNextStep = new NextStep(mPole, aSpisk);
                if (aNextStep.calculate(aN))
                {
                    aReturn = true;
                    mNextStep = aNextStep;
                    return true;
                }
            }
        }
        return aReturn;
    }

    /// <summary>
    /// Keeps lines with at least two cells still holding the head's type. A line is marked invalid
    /// when any cell holds another flower; invalid lines stay listed for checkFree but are not
    /// tried. aIndex-- revisits the entry that slid into the removed slot.
    /// </summary>
    private void getFigures()
    {
        for (int aIndex = 0; aIndex < mFigure.Count; aIndex++)
        {
            CSpisk aC = mFigure[aIndex];
            CSpisk aN = aC;
            int aBingo = 0;
            aC.mValid = true;
            while (aN != null)
            {
                if (mPole[aN.mNS.x, aN.mNS.y] == aC.mNS.type)
                {
                    aBingo++;
                }
                else if (mPole[aN.mNS.x, aN.mNS.y] != '0')
                {
                    aC.mValid = false;
                }
                aN = aN.mNext;
            }
            if (aBingo < 2)
            {
                mFigure.Remove(aC);
                aIndex--;
            }
        }
    }
}
