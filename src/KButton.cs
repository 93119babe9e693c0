using UnityEngine;

/**
 * Базовый класс.
 **/
public class KButton : MonoBehaviour{
	public delegate void EventHandler1(KButton inThis);
	public event EventHandler1 OnClick;
	
	public int mType = 0; 	// 0 - любой; 1 - кнопка; 2 - слайдер; 3 - эффект; 4 - инфоррмация.
	public int mCount; 	// Вспомогательное число, помогает в инициализации.
	
	/// <summary>
	/// Adds a 2D collider so the object receives mouse events.
	/// </summary>
	public virtual void Start()
	{
		gameObject.AddComponent<BoxCollider2D>();
	}
	
	// Сработало событие onClick.
	protected virtual void OnMouseUpAsButton()
	{
		if (OnClick != null)
			OnClick(this);
	}
	
	// Смена состояния кнопка (зажав или нет).
	protected virtual void changeStatus(int inStatus)
	{

	}
	
	// Мышка нажала на кнопку.
	protected virtual void onMouseDown()
	{
		// Status 1 means pressed and 0 means released; the base class ignores it and subclasses
		// show it.
		changeStatus(1);
	}
	
	// При нажатии на кнопку мышью.
	void OnMouseDown()
	{
		onMouseDown();
	}
	// При окончании клика.
	void OnMouseUp()
	{
		changeStatus(0);
	}
}
