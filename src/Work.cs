/*
 * Shared helpers for the game scripts. addText makes a child object with a TextMesh, places it at
 * the x, y and z attributes of an XML element, and fills its text from that element's text
 * attribute through setTextParam. The remove helpers destroy children at once, not at frame end,
 * so the hierarchy has already changed when they return. The rest load assets from Resources or
 * hash a string.
 */
using UnityEngine;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

/**
 * Вспомогательные функции.
 **/
public class Work {
	/**
	 * Новый текст под inParent в точке x, y, z параметров.
	 **/
	public static GameObject addText(Transform inParent, XmlAttributeCollection inParam)
	{
		GameObject aGO = new GameObject("text");
		aGO.AddComponent<TextMesh>();
		aGO.transform.parent = inParent;
		// An absent attribute reads as 0, so an element with only x="1.5" lands at (1.5, 0, 0).
		aGO.transform.localPosition = new Vector3(getFloat(inParam, "x"), getFloat(inParam, "y"), getFloat(inParam, "z"));
		setTextParam(aGO, inParam);
		return aGO;
	}

	private static float getFloat(XmlAttributeCollection inParam, string inName)
	{
		if (inParam[inName] == null)
			return 0;
		// Invariant culture makes "1.5" parse the same on any system locale.
		return float.Parse(inParam[inName].Value, CultureInfo.InvariantCulture);
	}

	/**
	 * Текст из параметра text.
	 **/
	public static void setTextParam(GameObject inGO, XmlAttributeCollection inParam)
	{
		// The element must carry a text attribute, since a missing one gives null here.
		inGO.GetComponent<TextMesh>().text = inParam["text"].Value;
	}

	public static void setParentOfChild(GameObject inParent, GameObject inChild)
	{
		inChild.transform.parent = inParent.transform;
	}

	/**
	 * Удалить сразу всех детей.
	 **/
	public static void removeChildren(GameObject inGO)
	{
		// Walks from the last child down, because each immediate destroy removes a child and
		// shifts the indices after it.
		for (int aInt = inGO.transform.childCount - 1; aInt >= 0; aInt--)
			Object.DestroyImmediate(inGO.transform.GetChild(aInt).gameObject);
	}

	/**
	 * Удалить сразу детей с именем префаба.
	 **/
	public static void removeChildNamed(GameObject inGO, GameObject inPrefab)
	{
		if (inPrefab == null)
			return;
		for (int aInt = inGO.transform.childCount - 1; aInt >= 0; aInt--) {
			if (inGO.transform.GetChild(aInt).name == inPrefab.name)
				Object.DestroyImmediate(inGO.transform.GetChild(aInt).gameObject);
		}
	}

	public static void removeChildrenNamed(GameObject inGO, GameObject[] inPrefabs)
	{
		foreach (GameObject aPrefab in inPrefabs)
			removeChildNamed(inGO, aPrefab);
	}

	public static GameObject getParticleOfFlower(string inName)
	{
		return Resources.Load("Particles/" + inName) as GameObject;
	}

	public static Object getResourseTextFile(string inPath)
	{
		return Resources.Load(inPath);
	}

	/**
	 * MD5 строки в UTF-8, шестнадцатеричный в нижнем регистре.
	 **/
	public static string Md5Sum(string inText)
	{
		// Each of the 16 hash bytes becomes two hex digits, so the result is 32 characters long.
		byte[] aHash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(inText));
		StringBuilder aString = new StringBuilder();
		foreach (byte aByte in aHash)
			aString.Append(aByte.ToString("x2"));
		return aString.ToString();
	}
}
