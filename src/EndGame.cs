using UnityEngine;
using System.Collections.Generic;

/**
 * Конец уровня.
 * Внутри этого класса меню.
 **/
public class EndGame : MonoBehaviour {
	// Событие приход к игре.
	public delegate void EventHandler();
	public event EventHandler fSelect;
	public event EventHandler fReplay;
	public event EventHandler fNext;
	// Файл с уровнями.
	public XMLLevel mXMLLevels;
	public int mChapter;
	public int mLevel;
	public int mPoint;
	// Анимация.
	private GameObject aMM;
	private Animator aAnim;
	private string mState = string.Empty;
	
	/**
	 * Создание игровой сцены.
	 **/
	void Start () {
		// Включить меню.
		aMM = Instantiate(Resources.Load("MaxScene/Win/win_go")) as GameObject;
		aMM.SetActive(false);
		aMM.transform.parent = transform;
		List <KButton> aButtons = CusButton.setFindButtons(aMM.transform);
		for (int aInt = 0; aInt < aButtons.Count; aInt++) {
			aButtons[aInt].OnClick += onButton;	
		}
		aMM.SetActive(true);
		
		aAnim = aMM.GetComponent<Animator>();
		
		aAnim.Play("play_win");
		
		Work.addText(aMM.transform.Find("g_panel"), Localization.instance().getParam("Texts", "End.title"));
		TextMesh aTM = Work.addText(aMM.transform.Find("g_panel"), Localization.instance().getParam("Texts", "End.level")).GetComponent<TextMesh>();
		// Levels are shown 1-based.
		aTM.text = aTM.text + string.Empty + (mLevel+1);
		Work.addText(aMM.transform.Find("g_panel"), Localization.instance().getParam("Texts", "End.chapter" + mChapter));
		TextMesh aTM2 = Work.addText(aMM.transform.Find("g_panel"), Localization.instance().getParam("Texts", "End.points")).GetComponent<TextMesh>();
		aTM2.text = aTM2.text + string.Empty + mPoint;
		Sounds.playLevelComplited();
		
		// Если это первый уровень первого мира, то сообщить отдельно.
		if (mChapter==0 && mLevel==0) {
			LogicGameCenter.setAchievement(0);
		}
		// Если это второй уровень первого мира, то сообщить отдельно.
		if (mChapter==0 && mLevel==1) {
			LogicGameCenter.setAchievement(8);
		}
	}
	
	/**
	 * Отработать нажатие на меню.
	 **/
	private void onButton(KButton inTarget)
	{
		string aName = inTarget.name;
		if (mState != string.Empty) 			// Если пользователь уже что-то сделал, то не происходит обработка.
			return;
		mState = aName;
		// No closing animation is played here, so the action runs at once.
		onEndAnim();
	}
	
	// Конец анимации.
	private void onEndAnim()
	{
		switch (mState)
		{
			case "b_select":
				fSelect(); 
				break;
			case "b_replay":
				fReplay();
				break;
			// The case must match the button object's name exactly, including the double
			// underscore.
			case "b__next":
				fNext();
				break;
		}
		mState = string.Empty;
	}
	
	// Обновление.
	void Update () {
	
	}

}
