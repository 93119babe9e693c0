// Stand-in for the Unity engine (not Unity itself): Resources.Load over the Resources folder beside
// the build. A .prefab there is an XML view: a <GameObject name=".." position="x y z"> per object,
// any other element a component whose attributes set its public fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string mText;

		internal TextAsset(string inText)
		{
			mText = inText;
		}

		public string text { get { return mText; } }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> sCache = new Dictionary<string, Object>();

		/** <path>.prefab gives a GameObject asset, any other <path>.<ext> a TextAsset, else null. **/
		public static Object Load(string inPath)
		{
			Object aAsset;
			if (sCache.TryGetValue(inPath, out aAsset))
				return aAsset;
			string aBase = Path.Combine(Application.dataPath, "Resources", inPath);
			string aDir = Path.GetDirectoryName(aBase);
			if (File.Exists(aBase + ".prefab")) {
				aAsset = Prefab.load(aBase + ".prefab");
			} else if (Directory.Exists(aDir)) {
				foreach (string aFile in Directory.GetFiles(aDir))
					if (Path.GetFileNameWithoutExtension(aFile) == Path.GetFileName(aBase)) {
						aAsset = new TextAsset(File.ReadAllText(aFile));
						aAsset.name = Path.GetFileName(aBase);
						break;
					}
			}
			sCache[inPath] = aAsset;
			return aAsset;
		}
	}

	static class Prefab
	{
		static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

		internal static GameObject load(string inFile)
		{
			XmlDocument aDoc = new XmlDocument();
			aDoc.Load(inFile);
			bool aWas = Scene.sLoadingAsset;
			Scene.sLoadingAsset = true;
			try {
				return build(aDoc.DocumentElement, null);
			} finally {
				Scene.sLoadingAsset = aWas;
			}
		}

		static GameObject build(XmlElement inElement, Transform inParent)
		{
			GameObject aGO = new GameObject(inElement.GetAttribute("name"));
			if (inElement.HasAttribute("position"))
				aGO.transform.localPosition = (Vector3)convert(inElement.GetAttribute("position"), typeof(Vector3));
			aGO.transform.setParentRaw(inParent);
			foreach (XmlNode aNode in inElement.ChildNodes) {
				XmlElement aChild = aNode as XmlElement;
				if (aChild == null)
					continue;
				if (aChild.Name == "GameObject") {
					build(aChild, aGO.transform);
					continue;
				}
				Component aComponent = aGO.AddComponent(type(aChild.Name));
				foreach (XmlAttribute aAttribute in aChild.Attributes)
					aComponent.setParam(aAttribute.Name, aAttribute.Value);
			}
			return aGO;
		}

		/** An engine or game component type by its name. **/
		static Type type(string inName)
		{
			Type aType;
			if (sTypes.TryGetValue(inName, out aType))
				return aType;
			foreach (System.Reflection.Assembly aAssembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] aTypes;
				try {
					aTypes = aAssembly.GetTypes();
				} catch (System.Reflection.ReflectionTypeLoadException) {
					continue;
				}
				foreach (Type aCandidate in aTypes)
					if (aCandidate.Name == inName && typeof(Component).IsAssignableFrom(aCandidate))
						aType = aCandidate;
			}
			if (aType == null)
				throw new ArgumentException("No component type " + inName);
			sTypes[inName] = aType;
			return aType;
		}

		/** A GameObject takes a resource path, a GameObject[] paths split by ';'. **/
		internal static object convert(string inValue, Type inType)
		{
			if (inType == typeof(GameObject))
				return Resources.Load(inValue) as GameObject;
			if (inType == typeof(GameObject[]))
				return Array.ConvertAll(inValue.Split(';'), aPath => Resources.Load(aPath) as GameObject);
			if (inType == typeof(Vector3)) {
				string[] aParts = inValue.Split(' ');
				return new Vector3(float.Parse(aParts[0], CultureInfo.InvariantCulture), float.Parse(aParts[1], CultureInfo.InvariantCulture), float.Parse(aParts[2], CultureInfo.InvariantCulture));
			}
			return Convert.ChangeType(inValue, inType, CultureInfo.InvariantCulture);
		}
	}
}
