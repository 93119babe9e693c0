using UnityEngine;
using System.Collections.Generic;

/**
 * Меню продолжения игры.
 * Внутри этого класса меню.
 **/
public class ContinueGame : MonoBehaviour {
	// Событие назад.
	public delegate void EventHandler();
	public event EventHandler fBack;
	// Событие продолжить.
	public event EventHandler fContinue;
	// Событие с новой игрой.
	public event EventHandler fNew;
	// Файл с уровнями.
	public XMLLevel mXMLLevels;
	public LogGame mLogGame;
	// Анимация.
	private GameObject aMM;
	private KAnimationController mKAC;	
	private string mState = string.Empty;

	/**
	 * Создание игровой сцены.
	 **/
	void Start () {
		// Поставить скин игры.
		GameObject aGM;
		// Chapters 0–1 use Skin1, 2–3 use Skin2, and any other chapter uses Skin3.
		if (mLogGame.mChapter==0 || mLogGame.mChapter==1) {
			aGM = Instantiate(Resources.Load("SkinChapters/Skin1")) as GameObject;
		} else if (mLogGame.mChapter==2 || mLogGame.mChapter==3) {
			aGM = Instantiate(Resources.Load("SkinChapters/Skin2")) as GameObject;
		} else {
			aGM = Instantiate(Resources.Load("SkinChapters/Skin3")) as GameObject;
		}
		// The skin's own animation is removed so the board stays still behind the menu.
		DestroyImmediate(aGM.GetComponent<Animation>());
		aGM.transform.parent = transform;
		aGM.transform.localPosition = new Vector3(0, 0, 6);
		Pole aPole = aGM.GetComponent<Pole>();
		aPole.mXMLLevel = mXMLLevels;
		// Shown as an inactive background board that accepts no play.
		aPole.mActivePole = false;
		aPole.setLogGame(mLogGame);

		// Включить меню.
		aMM = Instantiate(Resources.Load("MaxScene/Continue/Continue")) as GameObject;
		// Kept inactive while buttons are added so their Start runs only after the object is
		// active again.
		aMM.SetActive(false);
		aMM.transform.parent = transform;
		List <KButton> aButtons = CusButton.setFindButtons(aMM.transform);
		for (int aInt = 0; aInt < aButtons.Count; aInt++) {
			aButtons[aInt].OnClick += onButton;	
		}
		aMM.SetActive(true);
		
		// Поставить события окончания работы.
		mKAC = aMM.AddComponent<KAnimationController>();
		mKAC.fOnEndAnimation += onEndAnim;
		
		// Title text is given world rotation zero so it does not take on the signboard's tilt.
		GameObject aText = Work.addText(aMM.transform.Find("g_signboard001"), Localization.instance().getParam("Texts", "Continue.title"));
		aText.transform.rotation = Quaternion.Euler(0, 0, 0);
		aText.transform.localPosition = new Vector3(0, -0.44f, 0.4f);
		
		Work.addText(aMM.transform.Find("g_back_1"), Localization.instance().getParam("Texts", "Continue.back"));
		Work.addText(aMM.transform.Find("g_continue_1"), Localization.instance().getParam("Texts", "Continue.continue"));
		Work.addText(aMM.transform.Find("g_new_1"), Localization.instance().getParam("Texts", "Continue.new"));
	}
	
	/**
	 * Отработать нажатие на меню.
	 **/
	private void onButton(KButton inTarget)
	{
		string aName = inTarget.name;
		// Input is ignored until the closing animation ends, so one choice is made per animation.
		if (mState != string.Empty) 			// Если пользователь уже что-то сделал, то не происходит обработка.
			return;
		// The choice is acted on only in onEndAnim, after the reverse animation ends.
		mKAC.playBack();			// Событие вызывается по окончанию работы анимации.
		mState = aName;
	}
	
	// Конец анимации.
	private void onEndAnim()
	{
		switch (mState)
		{
			case "b_back":
				// Events are raised with no null check; the handlers must be subscribed before any
				// button is used.
				fBack(); 
				break;
			case "b_continue":
				fContinue();
				break;
			case "b_new":
				fNew();
				break;
		}
		mState = string.Empty;
	}
	
	// Обновление.
	void Update () {
		// При нажатии на ESC это аналогично назад.
		if (Input.GetKeyDown(KeyCode.Escape))	
			fBack();
	}
}
