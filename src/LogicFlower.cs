using UnityEngine;

/**
 * Управление одним камушком.
 **/
public class LogicFlower : MonoBehaviour {
	// События.
	public delegate void EventHandler1(LogicFlower inGO);
	/// <summary>
	/// Raised with no null check, so a flower cell whose events have no subscriber throws on the
	/// first mouse press, hover or release.
	/// </summary>
	public event EventHandler1 fMouseDown;
	public event EventHandler1 fMouseOver;
	public event EventHandler1 fMouseUp;
	
	// Цветок и его основа.
	private GameObject mFlower;
	private GameObject mSelection;
	private GameObject mStalk;
	public static GameObject mLLine;
	
	// Выбранные камушки.
	public static GameObject mLSelection = null;
	
	// Вспомогательные элементы.
	private GameObject mPressHere;
	
	// Позиция цветка в координатах.
	private int mX;
	private int mY;
	// Цвет цветка.
	private char mType = '0';
	// Выделен ли камушек?
	private bool mSelected;

	/**
	 * Инициализация.
	 **/
	void Start() {
	}
	
	/**
	 * Шаг.
	 **/
	void Update() {
	}

	/**
	 * при нажатии мыщкой на объект происходит событие.
	 **/
	void OnMouseDown()
	{
		fMouseDown(this);
	}
	
	/**
	 * при отпускании кнопки мышки.
	 **/
	void OnMouseUp()
	{
		fMouseUp(this);
	}
	
	/**
	 * при попадании мыши на объект.
	 **/
	void OnMouseOver()
	{
		fMouseOver(this);
	}
	
	/**
	 * Установить цветок.
	 **/
	public void setFlower(GameObject inFlower, GameObject inStalk)
	{
		if (inFlower == null)
			return;

		// Настроить цветок.
		mFlower = Instantiate(inFlower) as GameObject;
		mFlower.transform.parent = transform;
		mFlower.transform.localPosition = new Vector3(0, 0, 0);
		mFlower.name = inFlower.name;
		// The colour is the third character of the prefab name, so every flower prefab name needs
		// at least three characters.
		mType = inFlower.name[2];
		
		// Создать основу под него.
		if (mStalk == null){
			mStalk = Instantiate(inStalk) as GameObject;
			mStalk.transform.parent = transform;
			mStalk.transform.localPosition = new Vector3(0, 0, -1);
			mStalk.name = "stalk";
			// Random children are destroyed until one remains, so each stalk keeps one random
			// variant and centres it.
			while (mStalk.transform.childCount > 1){
				// Random.Range with integer bounds never returns the upper bound, so the index
				// stays within the child list.
				int aInt = (int) Mathf.Ceil(Random.Range(0, mStalk.transform.childCount));
				DestroyImmediate(mStalk.transform.GetChild(aInt).gameObject);
			}
			mStalk.transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
			// The stalk root's own mesh is removed so only the chosen child variant is drawn.
			DestroyImmediate(mStalk.GetComponent<MeshRenderer>());
			
		}
	}
	
	/**
	 * Получить цвет цветка.
	 **/
	public char getType()
	{
		return mType;
	}
	
	/**
	 * Установить координаты для камушка.
	 **/
	public void setXY(int inX, int inY)
	{
		mY = inY;
		mX = inX;
	}
	
	/**
	 * Выбрать и повернуть.
	 **/
	public void setSelect(bool inSelect, float inRotate)
	{
		setSelect(inSelect);
		// mSelection exists only after setSelect(true); with false it is destroyed, and Unity
		// reports the destroyed object when rotated.
		mSelection.transform.rotation = Quaternion.Euler(0, 0, inRotate);
	}
	
	/**
	 * Поставить одну линию.
	 **/
	private void setLine(float inDis)
	{
		// mLLine is static and shared by every cell, so it has to be assigned before any line is
		// placed.
		GameObject aGO = Instantiate(mLLine) as GameObject;
		aGO.transform.parent = mSelection.transform;
		aGO.transform.localRotation = Quaternion.Euler(-90, 0, 0);
		aGO.transform.localPosition = new Vector3(inDis, 0, 0);
	}
	
	/**
	 * Поставить две линии по сторонам.
	 **/
	public void setSecLine(float inDis, int inUgl)
	{
		// With inUgl 1 one line sits at half the distance; an empty cell adds two more at a
		// quarter on each side. Otherwise only an empty cell gets lines, at a third on each side.
		if (inUgl == 1){
			setLine(inDis/2.0f);
			if (mFlower == null){
				setLine(-inDis/4.0f);
				setLine(+inDis/4.0f);
			}
		}else{
			if (mFlower == null){
				setLine(+inDis/3.0f);
				setLine(-inDis/3.0f);
			}
		}
	}
	
	/**
	 * Показать подсказку "нажми сюда".
	 **/
	public void showPressHere()
	{
		// The hint is parented at z 1, behind the flower at z 0 and the stalk at z -1.
		mPressHere = Instantiate(Resources.Load("Particles/Sparkle Flower Blue")) as GameObject;
		ParticleEmitter aPar = mPressHere.transform.Find("SparkleParticlesSecondary").gameObject.particleEmitter;
		aPar.maxSize = 1;
		mPressHere.transform.parent = transform;
		mPressHere.transform.localPosition = new Vector3(0, 0, 1);
		mPressHere.name = "stalk";
	}
	
	/**
	 * Удалить подсказку "нажми сюда".
	 **/
	public void delPressHere()
	{
		DestroyImmediate(mPressHere);
		mPressHere = null;
	}
	
	/**
	 * Выбрать или снять выбор.
	 **/
	public void setSelect(bool inSelect)
	{
		mSelected = inSelect;
		// The previous selection is always destroyed first, so repeated calls never stack
		// selection objects.
		Destroy(mSelection);
		if (inSelect == true){
			mSelection = new GameObject();
			GameObject aLEmpty;
			// An empty cell shows the line prefab and a cell with a flower shows the shared
			// selection prefab.
			if (mFlower == null){
				aLEmpty = Instantiate(mLLine) as GameObject;
			}else{
				aLEmpty = Instantiate(mLSelection) as GameObject;
			}
			mSelection.transform.parent = transform;
			mSelection.transform.localPosition = new Vector3(0, 0, 0.1f);
			aLEmpty.transform.parent = mSelection.transform;
			aLEmpty.transform.localPosition = new Vector3(0, 0, 0);
		}
	}
	
	/**
	 * Получить X.
	 **/
	public int getX()
	{
		return mX;
	}
	
	/**
	 * Получить Y.
	 **/
	public int getY()
	{
		return mY;
	}
	
	/**
	 * Событие связанное со взрывом цветка.
	 **/
	public void setBoom()
	{
		mSelected = false;
		// The type is reset but the flower object is left in place, unlike setDelete.
		mType = '0';
	}
	
	/**
	 * Удалить цветок.
	 **/
	public void setDelete()
	{
		mSelected = false;
		mType = '0';
		if (mFlower == null)
			return;
		Destroy(mFlower);
		mFlower = null;

	}
	
	/**
	 * Получить цветок и очистить ячейку.
	 **/
	public GameObject getAndRemoveFlower()
	{
		// Ownership of the flower object passes to the caller; the type is not reset here.
		GameObject aGO = mFlower;
		mFlower = null;
		return aGO;
	}
}
