/*
 * Loads XML text tables chosen by the system language and returns the attributes of a node
 * addressed by a dotted path. The singleton caches one parsed document per name, and a node's
 * "public" attribute pulls in defaults from another path.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Localization
{
	Dictionary<string, XmlDocument> mFiles;
	string mPrefix = string.Empty;
	private Localization()
	{
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			// A Russian system language gets "_ru" resources, and every other language falls back
			// to "_en".
			mPrefix = "_ru";
		}
		else
		{
			mPrefix = "_en";
		}
		_inst = this;
		mFiles = new Dictionary<string, XmlDocument>();
	}
	static Localization _inst = null;
	public static Localization instance()
	{
		if (_inst == null)
			new Localization();
		return _inst;
	}
	public void setFileData(string inName, string inData)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(inData); 
		mFiles[inName] = xmlDoc;
	}
	/// <summary>
	/// Checks the cache first; otherwise loads the resource name plus the language suffix, so
	/// "menu" reads "menu_en" on an English system.
	/// </summary>
	XmlDocument getFile(string inName)
	{
		if (mFiles.ContainsKey(inName))
			return mFiles[inName];
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
        TextAsset textAsset = Resources.Load(inName + mPrefix) as TextAsset;
        xmlDoc.LoadXml(textAsset.text); 
		mFiles[inName] = xmlDoc;
		return xmlDoc;
	}
	public XmlAttributeCollection getParam(string inFile, string inName)
	{
		XmlDocument xmlDoc = getFile(inFile);
		string[] words = inName.Split('.');
		// Works on a copy so that attributes merged in below never leak into the cached document.
		XmlNode thisNode = xmlDoc.DocumentElement.Clone();
		for (int i = 0; i < words.Length; ++i)
		{
			// Each dotted segment takes the first matching child, so "a.b" resolves to
			// DocumentElement/a/b.
			thisNode = thisNode.SelectNodes(words[i]).Item(0);
			if (thisNode == null)
			{
				Debug.LogWarning("Not found object name:" + inName + " in file: " + inFile);
				return null;
			}
		}
		Debug.Log(inName +" : " + thisNode);
		Debug.Log("- " + thisNode.Attributes);
		if (thisNode.Attributes["public"] != null)
		{
			XmlAttributeCollection publicAttr = getParam(inFile, thisNode.Attributes["public"].Value);
			if (publicAttr != null)
		    foreach (XmlAttribute attribute in publicAttr)
		    {
				// Attributes set on the node itself win over inherited ones.
				if (thisNode.Attributes[attribute.Name] != null)
					continue;
				thisNode.Attributes.Append(attribute.Clone() as XmlAttribute);
		    }		
		}
		return thisNode.Attributes;
	}
}
