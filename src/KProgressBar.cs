/*
 * Sets the bar's X scale and texture scale from a progress value and shifts its local X position.
 */
using UnityEngine;

/**
 * Прогресс бар.
 **/
public class KProgressBar : MonoBehaviour {
	public float mLenghtX = 1.0f;	// Центр детали не в центре. 1 - центарльное расположение.
	public float mTexX;
	public float mBegX;
	public float mEndX;
	public float mScale;

	/**
	 * Установить прогресс.
	 **/
	public void setProgressBar(float inProg)
	{
		mScale = inProg;
		// Progress maps into the range from mBegX to mLenghtX-mEndX, e.g. 0.5 with length 1 and
		// both margins 0.1 gives 0.5; 0 gives 0.1.
		float aOX = ((inProg*(mLenghtX-mBegX-mEndX) + mBegX)/mLenghtX);
		
		Vector3 aV = transform.localPosition;
		aV.x = -mBegX*(1.0f-aOX)/100;
		transform.localPosition = aV;
		
		transform.localScale = new Vector3(aOX, 1.0f, 1.0f);
        renderer.material.SetTextureScale("_MainTex", new Vector2 (aOX,1.0f));
	}
}
