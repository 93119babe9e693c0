using UnityEngine;

/**
 * Помощь.
 **/
public class Help : MonoBehaviour {
	public delegate void EventHandler();
	public event EventHandler fBack;
	// Начальная инициализация.
	void Start () {
	
	}
	
	// Обновление состояния.
	// Update is called once per frame
	void Update () {
	
	}
	
	// Вывод интерфейса.
	void OnGUI()
	{
		// Назад.
		if (GUI.Button (new Rect (180,0,150,30), "Back")) {
			// Raised with no null check, so fBack must have a subscriber.
			fBack();
		}
	}
}
