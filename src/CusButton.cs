/*
 * Walks a transform hierarchy depth-first and adds button components to children by name prefix,
 * returning them in discovery order so menus can subscribe to their clicks.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * Триггеры для кнопки.
 **/
public class CusButton {
	private const string mNameButton = "b_";
	private const string mNameCheckButton = "cb_";

	/**
	 * Вычислить кнокпи на основе префиксов.
	 * inTrans - главный объект.
	 **/
	public static List <KButton> setFindButtons(Transform inTrans)
	{
		List <KButton> aList = new List<KButton>();
		
		int aInt;
		int aCount = inTrans.childCount;
		for (aInt = 0; aInt < aCount; aInt++) {
			Transform aTrans = inTrans.GetChild(aInt);
			
			// Length is checked first because Substring throws on shorter names; a matched
			// button's own children are not searched.
			if ((aTrans.name.Length > 1) && (aTrans.name.Substring(0, 2) == mNameButton)) {
				aList.Add(aTrans.gameObject.AddComponent<KSimpleButton>());
			}else if ((aTrans.name.Length > 2) && (aTrans.name.Substring(0, 3) == mNameCheckButton)) {
				aList.Add(aTrans.gameObject.AddComponent<KCheckButton>());
			}else{
				// Other children are treated as containers and searched recursively.
				aList.AddRange(setFindButtons(aTrans));
			}
		}
		
		return aList;
	}
}
