/*
 * Animates one cut. A scissor prefab is placed outside the first flower of the run and moves to
 * each flower in turn. At each flower it plays its cut animation and makes that flower fall. It
 * then returns to its start, reports fEndAnim and destroys itself. Pole sets mScissor and
 * mPathKill before Start runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Scissor : MonoBehaviour
{
    public delegate void EventHandler(Scissor inTarget);
    public event EventHandler fEndAnim;

    public GameObject mScissor;
    public float mSpeed = 1.0f;
    public float cConstSpeed = 0.4f;
    public List<GameObject> mPathKill;
    private Animation mAnim;

    private int mState;

    private int mCount;

    private int mBeginState;

    private Animator mAnimator;

    private void Start()
    {
        // The start point is two flower spacings outside the run: p0 + 2·(p0 − p1). This needs at
        // least two items, which a cut always supplies because both of its ends are flowers.
        base.transform.position = mPathKill[0].transform.position + 2 * (mPathKill[0].transform.position - mPathKill[1].transform.position);

        GameObject aSci = Instantiate(mScissor) as GameObject;
        aSci.transform.parent = base.transform;
        aSci.transform.localPosition = new Vector3(0, 0, 0);

        mEndPosition = base.transform.position;

        mBeginState = Animator.StringToHash("AnimationCut.begin");
        mAnimator = aSci.GetComponent<Animator>();

        Quaternion aQ = Quaternion.LookRotation(mPathKill[0].transform.position - mPathKill[1].transform.position, base.transform.TransformDirection(new Vector3(0, 0, 1)));
        base.transform.rotation = new Quaternion(0, 0, aQ.z, aQ.w);
        base.transform.Rotate(new Vector3(0, 0, 0));

    }

    private Vector3 mEndPosition;

    private void Update()
    {
        if (mCount < mPathKill.Count)
        {
            AnimatorStateInfo aStateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

            // Steps advance only while the animator is in its begin state. State 0 moves toward
            // the current flower, state 1 follows the cut trigger, and state 2 drops the flower
            // and moves to the next one.
            if (mBeginState == aStateInfo.nameHash)
            {
                if (mState == 0)
                {
                    // MoveTowards advances at most mSpeed units per frame, so the speed depends on
                    // the frame rate.
                    base.transform.position = Vector3.MoveTowards(base.transform.position,
                                                                  mPathKill[mCount].transform.position, mSpeed);
                    float aDist = Vector3.Distance(base.transform.position, mPathKill[mCount].transform.position);
                    if (aDist < 0.1)
                    {
                        mState = 1;
                        mAnimator.SetTrigger("doCut");
                        mAnimator.speed = 2.0f;
                        Sounds.playScissor();
                    }
                }
                else if (mState == 1)
                {
                    mState = 2;
                    // Flowers after the first cut are approached at cConstSpeed.
                    mSpeed = cConstSpeed;
                }
                else if (mState == 2)
                {
                    mState = 0;

                    mPathKill[mCount].AddComponent<Falling>();
                    AudioSource aSound = Sounds.playFlower();
                    if (aSound != null)
                    {
                        aSound.transform.parent = mPathKill[mCount].transform;
                    }

                    mCount++;
                }
            }
            else
            {
                // Leaving the begin state after the trigger moves state 1 to 2. The flower then
                // drops once the animator is back in its begin state.
                if (mState == 1)
                {
                mState = 2;
                }
            }



        }
        else
        {
            base.transform.position = Vector3.MoveTowards(base.transform.position, mEndPosition, mSpeed);
            float aDist = Vector3.Distance(base.transform.position, mEndPosition);
            if (aDist < 0.01)
            {
                fEndAnim(this);
                Destroy(base.gameObject);
            }

        }

    }
}
