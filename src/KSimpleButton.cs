using UnityEngine;

/**
 * Кнопка.
 **/
public class KSimpleButton : KButton {
	private static string mNameButtonNormal = "g_normal";
	private static string mNameButtonPushed = "g_pushed";
	
	private GameObject mPushed;
	private GameObject mNormal;

	// Инициализация.
	public override void Start()
	{
		base.Start();
		mType = 1;
		DestroyImmediate(gameObject.renderer);
		
		// Пройти по всем дочерним объектам и найти кнопки.
		int aCount = transform.childCount;
		for (int aInt = 0; aInt < aCount; aInt++) {
			Transform aTrans = transform.GetChild(aInt);
			// Names shorter than 8 characters are skipped so Substring(0, 8) cannot throw.
			if (aTrans.name.Length < 8)
				continue;
			if (aTrans.name.Substring(0, 8) == mNameButtonNormal) {
				mNormal = aTrans.gameObject;	
			}else if (aTrans.name.Substring(0, 8) == mNameButtonPushed) {
				mPushed = aTrans.gameObject;	
			}
		}
		changeStatus(0);
	}
	
	// Каждый кадр.
	void Update()
	{
	}
	
	// Смена состояния кнопка (зажав или нет).
	protected override void changeStatus(int inStatus)
	{
		// Переключать только если найдены оба состояния.
		if ((mNormal != null) && (mPushed != null)) {
			mNormal.SetActive(inStatus == 0);
			mPushed.SetActive(inStatus == 1);
		}
	}
	
	// Мышка нажала на кнопку.
	protected override void onMouseDown()
	{
		base.onMouseDown();
		// A click sound plays on press, not on release.
		Sounds.playClick();	
	}
}
