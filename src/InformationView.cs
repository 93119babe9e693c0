using UnityEngine;
using System.Collections.Generic;

/**
 * Информация об игре.
 * Внутри этого класса меню.
 **/
public class InformationView : MonoBehaviour {
	// Событие приход к игре.
	public delegate void EventHandler();
	public event EventHandler fBack;
	// Файл с уровнями.
	public XMLLevel mXMLLevels;
	// Анимация.
	private GameObject aMM;
	private KAnimationController mKAC;
	private string mState = string.Empty;
	
	/**
	 * Создание игровой сцены.
	 **/
	void Start () {
		
		// Включить меню.
		aMM = Instantiate(Resources.Load("MaxScene/Information/information_view")) as GameObject;
		aMM.SetActive(false);
		aMM.transform.parent = transform;
		// Поставить события окончания работы.
		mKAC = aMM.AddComponent<KAnimationController>();
		// The end handler is attached before any button can be clicked, so a closing animation
		// always reaches onEndAnim.
		mKAC.fOnEndAnimation += onEndAnim;
		
		List <KButton> aButtons = CusButton.setFindButtons(aMM.transform);
		int aInt;
		for (aInt = 0; aInt < aButtons.Count; aInt++) {
			aButtons[aInt].OnClick += onButton;	
		}
		
		// Fills texts for children g_1 to g_5.
		for (aInt = 1; aInt < 6; aInt++) {
			Work.addText(aMM.transform.Find("g_" + aInt), Localization.instance().getParam("Texts", "Information.g" + aInt));	
		}
		Work.addText(aMM.transform.Find("g_background"), Localization.instance().getParam("Texts", "Information.title"));
		
		aMM.SetActive(true);
	}
	
	/**
	 * Отработать нажатие на меню.
	 **/
	private void onButton(KButton inTarget)
	{
		string aName = inTarget.name;
		if (mState != string.Empty) 			// Если пользователь уже что-то сделал, то не происходит обработка.
			return;
		mKAC.playBack();			// Событие вызывается по окончанию работы анимации.
		mState = aName;
	}
	
	// Конец анимации.
	private void onEndAnim()
	{
		switch (mState)
		{
			case "b_back":
				fBack(); 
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
