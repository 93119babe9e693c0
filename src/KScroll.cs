/*
 * Scrolls the object along local Y (mCoor 0) or Z (mCoor 1) by mouse drag with inertia: drag
 * deltas add to a speed that decays each frame, and movement is clamped between mStart and
 * mLenght, which stay 0 until setLenght is called.
 */
using UnityEngine;

/**
 * Прокрутка объекта перетаскиванием мыши.
 **/
public class KScroll : MonoBehaviour {
	private float mSpeed;
	private float mDelimetr = 50.0f;
	private float mLatY;
	private float mStart;
	private float mLenght;
	public int mInverse =1;
	public int mCoor;
	
	// Инициализация.
	void Start () {
		mSpeed = 0;
		mLatY = 0;
	}
	
	// Обновление состояния.
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButton(0) == true){
			float aY = Input.mousePosition.y*mInverse;
			
			// -100000 marks no previous sample, so the first pressed frame only records a
			// position.
			if (mLatY != -100000){
				scrollLevels((aY - mLatY)/mDelimetr);
			}
			mLatY = Input.mousePosition.y*mInverse;
		}else{
			mLatY = -100000;
		}
		
		// Speed decays 10% per frame; 0.1 drops below the 0.001 stop threshold after about 44
		// frames.
		mSpeed *= 0.9f;
		
		float aCoorNow = 0;
		if (mCoor == 0) {
			aCoorNow = transform.localPosition.y;
		}else if (mCoor == 1) {
			aCoorNow = transform.localPosition.z;
		}
		
		// A step that would cross a bound snaps the object onto that bound and clears the speed.
		if (aCoorNow + mSpeed < mStart) {
			if (mCoor == 0) {
				transform.Translate(0, mStart - aCoorNow, 0);
			}else if (mCoor == 1) {
				transform.Translate(0, 0, mStart - aCoorNow);
			}
			mSpeed = 0;
		}else if (aCoorNow + mSpeed > mLenght) {
			if (mCoor == 0) {
				transform.Translate(0, mLenght - aCoorNow, 0);
			}else if (mCoor == 1) {
				transform.Translate(0, 0, mLenght - aCoorNow);
			}
			mSpeed = 0;
		}else if (Mathf.Abs(mSpeed) < 0.001f){			// Остановка объекта.
			mSpeed = 0;
		}else{
			if (mCoor == 0) {
				transform.Translate(0, mSpeed, 0);
			}else if (mCoor == 1) {
				transform.Translate(0, 0, mSpeed);
			}
		}
		
	}
	
	/**
	* Задать длину пути.
	**/
	public void setLenght(float inLenght)
	{
		if (mCoor == 0) {
			mStart = transform.localPosition.y;
		}else if (mCoor == 1) {
			mStart = transform.localPosition.z;
		}
		mLenght = inLenght;
		// Bounds are swapped so mStart is the smaller, e.g. position 5 with length 2 gives range 2
		// to 5.
		if (mStart > mLenght){
			mLenght = mStart;
			mStart = inLenght;
		}
	}
	
	/**
	 * Смена уровней.
	 **/
	private void scrollLevels(float inD)
	{
		// A 50-pixel drag gives 50/50/10, adding 0.1 to the speed.
		mSpeed += inD/10;
	}
}
