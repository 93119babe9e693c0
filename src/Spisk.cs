/*
 * Defines a point with coordinates and a type character, plus a singly linked list of points whose
 * head node holds the first point itself; an empty list is a node with no point.
 */
using UnityEngine;

public class KPoint
{
    public int x;
    public int y;
    public char type;
    public KPoint(int inX, int inY, char inType)
    {
        x = inX;
        y = inY;
        type = inType;
    }
}

public class CSpisk
{
    public KPoint mNS;
    public CSpisk mNext;

    public bool mValid;

    public CSpisk()
    {
    }

    public int count()
    {
        int count = 0;
        if (mNS != null)
            ++count;
        if (mNext != null)
            count += mNext.count();
        return count;

    }
    /// <summary>
    /// Recurses to the tail, filling an empty head first, so the order of addition is preserved.
    /// </summary>
    public void addNSEnd(KPoint inNS)
    {
        if (mNS == null)
            mNS = inNS;
        else
        {
            if (mNext == null)
                mNext = new CSpisk();
            mNext.addNSEnd(inNS);
        }
    }

    /// <summary>
    /// Makes a deep copy that expects every node to hold a point.
    /// </summary>
    public CSpisk copy()
    {
        CSpisk cSpisk = new CSpisk();
        cSpisk.mNS = new KPoint(mNS.x, mNS.y, mNS.type);
        if (mNext != null)
            cSpisk.mNext = mNext.copy();

        return cSpisk;
    }
}
