using UnityEngine;

/**
 * Меню для продолжения или выбора новой игры.
 **/
public class ActiveGame : MonoBehaviour {
	// Начальная инициализация.
	void Start () {
	
	}
	
	// Обновление состояния.
	// Update is called once per frame
	void Update () {
	
	}
	
	// Вывод интерфейса.
	void OnGUI () {
		// Each button sits 40 pixels below the previous one; all three only write to the log.
		int aOY = 0;
		int aOYK = 40;
    
        // Продолжить.
		if (GUI.Button (new Rect (10,10+aOY,80,30), "Continue")) {
			Debug.Log("Ta-da!");
		}
		aOY += aOYK;
		
		// Новая игра.
		if (GUI.Button (new Rect (10,10+aOY,80,30), "New Game")) {
			Debug.Log("Ta-da!");
		}
		aOY += aOYK;
		
		// Назад.
		if (GUI.Button (new Rect (10,10+aOY,80,30), "Back")) {
			Debug.Log("Ta-da!");
		}
		aOY += aOYK;
	}
}
