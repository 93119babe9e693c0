/*
 * Finds whether a board can be cleared. SearchPaths copies the grid as type characters and lists
 * every straight line joining two or more flowers of one type. It hands both to NextStep, whose
 * startCalc searches for a clearing order. SMap only keeps its own copy of a grid.
 */
using System.Collections.Generic;

public struct SMap
{
    private char[,] mPole;

    public SMap(char[,] inPole)
    {
        int aMaxX = inPole.GetLength(0);
        int aMaxY = inPole.GetLength(1);

        mPole = new char[aMaxX, aMaxY];
        for (int aX = 0; aX < aMaxX; aX++)
        {
            for (int aY = 0; aY < aMaxY; aY++)
            {
                mPole[aX, aY] = inPole[aX, aY];
            }
        }
    }
}

public class SearchPaths
{
    private int mMaxX;
    private int mMaxY;
    private char[,] mPole;
    private List<CSpisk> mFigure;
    public NextStep mNextStep;

    public SearchPaths(LogicFlower[,] inPole)
    {
        mMaxX = inPole.GetLength(0);
        mMaxY = inPole.GetLength(1);

        mPole = new char[mMaxX, mMaxY];
        for (int aX = 0; aX < mMaxX; aX ++)
        {
            for (int aY = 0; aY < mMaxY; aY ++)
            {
                mPole[aX, aY] = inPole[aX, aY].getType();
            }
        }
    }

    public SearchPaths(char[,] inPole)
    {
        mMaxX = inPole.GetLength(0);
        mMaxY = inPole.GetLength(1);

        mPole = new char[mMaxX, mMaxY];
        for (int aX = 0; aX < mMaxX; aX++)
        {
            for (int aY = 0; aY < mMaxY; aY++)
            {
                mPole[aX, aY] = inPole[aX, aY];
            }
        }
    }

    /// <summary>
    /// Returns the stored array itself, so a caller's writes change this object's grid.
    /// </summary>
    public char[,] getPole()
    {
        return mPole;
    }

    /// <summary>
    /// Valid only after calc. NextStep shares this list and prunes it in startCalc, so the count
    /// covers only the lines left after that pruning.
    /// </summary>
    public int count()
    {
        return mFigure.Count;
    }
    public bool calc()
    {
        mFigure = new List<CSpisk>();

        for (int aX = 0; aX < mMaxX; aX++)
        {
            for (int aY = 0; aY < mMaxY; aY++)
            {
                char aChar = mPole[aX, aY];
                if (aChar == '0')
                {
                    continue;
                }
                // These four directions cover each line orientation once. The other four are their
                // reverses, found from the flower at the other end.
                int[] aStepX = {-1, 0, 1, 1};
                int[] aStepY = {1, 1, 1, 0};
                for (int aIndexStep = 0; aIndexStep < aStepX.Length; aIndexStep ++)
                {
                    CSpisk aSpisk = new CSpisk();
                    int aCount = 0;
                    int aNX = aX;
                    int aNY = aY;
                    
                    // aNY never decreases, so only its upper bound is checked.
                    while (aNX >= 0 && aNX < mMaxX && aNY < mMaxY)
                    {
                        char aCN = mPole[aNX, aNY];
                        if (aCN != aChar)
                        {
                            // Cells of other types are recorded as '0' and the walk continues
                            // through them. NextStep later rejects any line whose '0' cells hold
                            // flowers.
                            aCN = '0';
                        }
                        aSpisk.addNSEnd(new KPoint(aNX, aNY, aCN));
                        if (aCN == aChar)
                        {
                            aCount ++;
                            if (aCount > 1)
                            {
                                mFigure.Add(aSpisk.copy());
                            }
                        }
                        aNX += aStepX[aIndexStep];
                        aNY += aStepY[aIndexStep];
                    }
                }
            }

        }
        mNextStep = new NextStep(mPole, mFigure);
        return mNextStep.startCalc();
    }
    public void faktorialPath()
    {
        int aMaxCount = mFigure.Count;
        int[] aArch = new int[aMaxCount];
        for (int aArchIndex = 0; aArchIndex < aMaxCount; aArchIndex++)
        {
            aArch[aArchIndex] = aArchIndex;
        }
        SMap[] aSMax = new SMap[aMaxCount];

        // Counts like an odometer whose digits run from 0 to aMaxCount. The last digit below the
        // top is raised and the digits after it reset to 0, until the first digit reaches
        // aMaxCount.
        while (aArch[0] < aMaxCount)
        {
            int aIndex = aMaxCount;

            while (aIndex > 0)
            {
                aIndex--;
                if (aArch[aIndex] < aMaxCount)
                {
                    aArch[aIndex]++;
                    break;
                }
                else
                {
                    aArch[aIndex] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Returns true when at least two nodes of the line still match the grid; the grid is left
    /// unchanged.
    /// </summary>
    private bool mapDel(CSpisk inSpisk, SMap inMap)
    {
        CSpisk aSpisk = inSpisk;
        int aCount = 0;
        while (aSpisk != null)
        {
            char aChar = mPole[aSpisk.mNS.x, aSpisk.mNS.y];
            if (aChar == aSpisk.mNS.type)
            {
                aCount ++;
            }
            aSpisk = aSpisk.mNext;
        }
        if (aCount > 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Raises the first entry that is below the list size by one.
    /// </summary>
    private void nextStep(int[] inMatch)
    {
        int aMaxInt = mFigure.Count;
        for (int aIndex = 0; aIndex < aMaxInt;aIndex ++)
        {
            if (inMatch[aIndex] < aMaxInt)
            {
                inMatch[aIndex]++;
                break;
            }
        }
    }
}
