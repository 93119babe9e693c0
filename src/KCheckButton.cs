using UnityEngine;

public class KCheckButton : KButton {
	private static string mNameButtonNormal = "g_normal";
	private static string mNameButtonPushed = "g_pushed";
	private static string mNameButtonON = "_on";
	private static string mNameButtonOFF = "_off";
	
	private GameObject mPushed;
	private GameObject mNormal;
	private GameObject mPushed_on;
	private GameObject mNormal_on;
	public bool mON = false;			// Включена ли опция.
	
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
			// The prefixes are "g_normal_off"/"g_pushed_off" (12 characters) and
			// "g_normal_on"/"g_pushed_on" (11). The longer "_off" names are tested first.
			if ((aTrans.name.Length >= 12) && (aTrans.name.Substring(0, 12) == mNameButtonNormal + mNameButtonOFF)) {
				mNormal = aTrans.gameObject;
			}else if ((aTrans.name.Length >= 12) && (aTrans.name.Substring(0, 12) == mNameButtonPushed + mNameButtonOFF)) {
				mPushed = aTrans.gameObject;
			}else if ((aTrans.name.Length >= 11) && (aTrans.name.Substring(0, 11) == mNameButtonNormal + mNameButtonON)) {
				mNormal_on = aTrans.gameObject;
			}else if ((aTrans.name.Length >= 11) && (aTrans.name.Substring(0, 11) == mNameButtonPushed + mNameButtonON)) {
				mPushed_on = aTrans.gameObject;
			}
		}
		changeStatus(0);
	}
	
	// Каждый кадр.
	void Update()
	{
	}
	
	// Смена состояния кнопка (надавлена она или нет). Если кнопка переключатель, должен вызываться nextCheck().
	protected override void changeStatus(int inStatus)
	{
		// All four states must be found in Start, or this throws. Exactly one child is active for
		// each pressed and on/off pair.
		mNormal.SetActive(inStatus == 0 && !mON);
		mNormal_on.SetActive(inStatus == 0 && mON);
		mPushed.SetActive(inStatus == 1 && !mON);
		mPushed_on.SetActive(inStatus == 1 && mON);
	}
	
	// Следующий статус включен/выключен может только в кнопках-переключателей.
	private void nextCheck()
	{
		mON = !mON;
		changeStatus(0);
	}

	// Сработало событие onClick.
	protected override void OnMouseUpAsButton()
	{
		// The state is flipped before OnClick is raised, so handlers read the new mON.
		nextCheck();
		base.OnMouseUpAsButton();
	}
}
