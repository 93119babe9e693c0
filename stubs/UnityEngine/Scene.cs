// Stand-in for the Unity engine (not Unity itself): the scene and its frame loop, and Host, the host
// API (not Unity's) that the player and the tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	static class Scene
	{
		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static List<Object> sDestroyQueue = new List<Object>();
		internal static bool sLoadingAsset;
		internal static GameObject sHover;
		internal static GameObject sPressed;
		internal static bool sPress;
		internal static bool sRelease;
		static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

		/** Deep copy of a hierarchy; the root is named name(Clone). **/
		internal static GameObject clone(GameObject inSource, Transform inParent, bool inRoot)
		{
			GameObject aGO = new GameObject(inRoot ? inSource.name + "(Clone)" : inSource.name);
			aGO.mActive = inSource.mActive;
			aGO.transform.localPosition = inSource.transform.localPosition;
			aGO.transform.localRotation = inSource.transform.localRotation;
			aGO.transform.localScale = inSource.transform.localScale;
			aGO.transform.setParentRaw(inParent);
			foreach (Component aComponent in inSource.mComponents)
				if (!(aComponent is Transform))
					aGO.mComponents.Add(aComponent.cloneTo(aGO));
			foreach (Transform aChild in inSource.transform.mChildren.ToArray())
				clone(aChild.gameObject, aGO.transform, false);
			return aGO;
		}

		internal static void destroyNow(Object inObject)
		{
			if (inObject == null)
				return;
			GameObject aGO = inObject as GameObject;
			Component aComponent = inObject as Component;
			if ((object)aGO != null) {
				foreach (Transform aChild in aGO.transform.mChildren.ToArray())
					destroyNow(aChild.gameObject);
				foreach (Component aOwn in aGO.mComponents)
					aOwn.mDestroyed = true;
				aGO.transform.setParentRaw(null);
				sObjects.Remove(aGO);
			} else if ((object)aComponent != null) {
				aComponent.gameObject.mComponents.Remove(aComponent);
			}
			inObject.mDestroyed = true;
		}

		static bool alive(Component inComponent)
		{
			return !inComponent.mDestroyed && !inComponent.mPendingDestroy && inComponent.gameObject.activeInHierarchy;
		}

		static void collect(Transform inTransform, List<GameObject> inList)
		{
			if (!inTransform.gameObject.activeInHierarchy)
				return;
			inList.Add(inTransform.gameObject);
			foreach (Transform aChild in inTransform.mChildren)
				collect(aChild, inList);
		}

		internal static List<GameObject> live()
		{
			List<GameObject> aList = new List<GameObject>();
			foreach (GameObject aGO in sObjects.ToArray())
				if (aGO.transform.parent == null)
					collect(aGO.transform, aList);
			return aList;
		}

		/** Calls the method of that name whatever its access; an exception is logged, as Unity does. **/
		static void send(MonoBehaviour inScript, string inMessage)
		{
			if (!alive(inScript))
				return;
			string aKey = inScript.GetType().FullName + ":" + inMessage;
			MethodInfo aMethod;
			if (!sMethods.TryGetValue(aKey, out aMethod)) {
				for (Type aType = inScript.GetType(); aMethod == null && aType != typeof(MonoBehaviour); aType = aType.BaseType)
					aMethod = aType.GetMethod(inMessage, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				sMethods[aKey] = aMethod;
			}
			if (aMethod == null)
				return;
			try {
				aMethod.Invoke(inScript, null);
			} catch (TargetInvocationException aException) {
				fail(aException.InnerException);
			}
		}

		static void fail(Exception inException)
		{
			Host.Errors.Add(inException);
			Debug.LogError(inException);
		}

		static void sendAll(GameObject inGO, string inMessage)
		{
			foreach (Component aComponent in inGO.mComponents.ToArray())
				if (aComponent is MonoBehaviour)
					send((MonoBehaviour)aComponent, inMessage);
		}

		/** Start, mouse, Update, engine work, coroutines, OnGUI, then the deferred destroys. **/
		internal static void frame()
		{
			Time.sTime += Time.cStep;
			List<GameObject> aLive = live();
			List<MonoBehaviour> aScripts = new List<MonoBehaviour>();
			foreach (GameObject aGO in aLive)
				foreach (Component aComponent in aGO.mComponents)
					if (aComponent is MonoBehaviour)
						aScripts.Add((MonoBehaviour)aComponent);

			foreach (MonoBehaviour aScript in aScripts)
				if (!aScript.mStarted && aScript.enabled && alive(aScript)) {
					aScript.mStarted = true;
					send(aScript, "Start");
				}

			// Hover here is set by the host instead of by a ray into colliders as in Unity, and
			// only a BoxCollider2D keeps it. Only OnMouseDown, OnMouseUpAsButton, OnMouseUp and
			// OnMouseOver are sent, with none of Unity's OnMouseEnter, OnMouseExit or OnMouseDrag.
			if (sHover != null && !(sHover.activeInHierarchy && sHover.GetComponent<BoxCollider2D>() != null))
				sHover = null;
			if (sPress) {
				sPressed = sHover;
				if (sHover != null)
					sendAll(sHover, "OnMouseDown");
			}
			if (sRelease && sPressed != null) {
				if (sPressed == sHover)
					sendAll(sHover, "OnMouseUpAsButton");
				sendAll(sPressed, "OnMouseUp");
				sPressed = null;
			}
			if (sHover != null)
				sendAll(sHover, "OnMouseOver");
			sPress = sRelease = false;

			foreach (MonoBehaviour aScript in aScripts)
				if (aScript.mStarted && aScript.enabled)
					send(aScript, "Update");

			foreach (GameObject aGO in aLive)
				foreach (Component aComponent in aGO.mComponents.ToArray())
					if (!(aComponent is MonoBehaviour) && alive(aComponent))
						aComponent.tick();

			foreach (MonoBehaviour aScript in aScripts)
				foreach (IEnumerator aRoutine in aScript.mRoutines.ToArray()) {
					if (!alive(aScript))
						break;
					WWW aWait = aRoutine.Current as WWW;
					if (aWait != null)
						aWait.wait();
					bool aMore = false;
					try {
						aMore = aRoutine.MoveNext();
					} catch (Exception aException) {
						fail(aException);
					}
					if (!aMore)
						aScript.mRoutines.Remove(aRoutine);
				}

			// OnGUI runs once a frame here, with no event types, while Unity calls it at least
			// twice a frame, for layout and for repaint.
			GUI.sShown.Clear();
			foreach (MonoBehaviour aScript in aScripts)
				if (aScript.mStarted && aScript.enabled)
					send(aScript, "OnGUI");

			foreach (Object aObject in sDestroyQueue.ToArray())
				destroyNow(aObject);
			sDestroyQueue.Clear();
			Input.sKeyDown = KeyCode.None;
			GUI.sPressed = null;
		}
	}

	/** The host's side (not Unity's): frames, taps, keys, GUI buttons, the screen. **/
	public static class Host
	{
		public static List<Exception> Errors = new List<Exception>();

		public static bool Quit { get { return Application.sQuit; } }

		public static void Frame()
		{
			Scene.frame();
		}

		public static void Run(float inSeconds)
		{
			for (int aFrame = 0; aFrame < Math.Round(inSeconds / Time.cStep) && !Quit; aFrame++)
				Scene.frame();
		}

		/** The Nth (from 1) active object of that name that takes taps, or null. **/
		public static GameObject Find(string inName, int inNumber = 1)
		{
			foreach (GameObject aGO in Scene.live())
				if (aGO.name == inName && aGO.GetComponent<BoxCollider2D>() != null && --inNumber == 0)
					return aGO;
			return null;
		}

		/** Presses in one frame and releases in the next. **/
		public static bool Tap(string inName, int inNumber = 1)
		{
			GameObject aGO = Find(inName, inNumber);
			if (aGO == null)
				return false;
			press(aGO);
			release();
			return true;
		}

		/** Presses over one object, moves over the other for a frame, releases there. **/
		public static bool Drag(string inFrom, string inTo)
		{
			GameObject aFrom = Find(inFrom);
			GameObject aTo = Find(inTo);
			if (aFrom == null || aTo == null)
				return false;
			press(aFrom);
			Scene.sHover = aTo;
			Scene.frame();
			release();
			return true;
		}

		/** Drags the pointer by inDY over ten frames with nothing under it. **/
		public static void Scroll(float inDY)
		{
			press(null);
			for (int aStep = 0; aStep < 10; aStep++) {
				Input.sMouse.y += inDY / 10;
				Scene.frame();
			}
			release();
		}

		static void press(GameObject inGO)
		{
			Scene.sHover = inGO;
			Scene.sPress = true;
			Input.sButton = true;
			Scene.frame();
		}

		static void release()
		{
			Scene.sRelease = true;
			Input.sButton = false;
			Scene.frame();
			Scene.sHover = null;
		}

		public static void Escape()
		{
			Input.sKeyDown = KeyCode.Escape;
			Scene.frame();
		}

		public static void Gui(string inLabel)
		{
			GUI.sPressed = inLabel;
			Scene.frame();
		}

		/** The active scene as an indented tree: * marks what takes taps, texts in quotes. **/
		public static string Show()
		{
			StringBuilder aText = new StringBuilder();
			foreach (GameObject aGO in Scene.sObjects)
				if (aGO.transform.parent == null)
					show(aGO.transform, 0, aText);
			foreach (string aLine in GUI.sShown)
				aText.AppendLine(aLine);
			return aText.ToString();
		}

		static void show(Transform inTransform, int inDepth, StringBuilder inText)
		{
			GameObject aGO = inTransform.gameObject;
			if (!aGO.mActive)
				return;
			inText.Append(new string(' ', inDepth * 2)).Append(aGO.name);
			if (aGO.GetComponent<BoxCollider2D>() != null)
				inText.Append(" *");
			TextMesh aMesh = aGO.GetComponent<TextMesh>();
			if (aMesh != null)
				inText.Append(" \"").Append(aMesh.text).Append('"');
			inText.AppendLine();
			foreach (Transform aChild in inTransform.mChildren)
				show(aChild, inDepth + 1, inText);
		}

		/** An empty scene at time 0; PlayerPrefs read again from their file, or emptied. **/
		public static void Reset(bool inKeepPrefs)
		{
			foreach (GameObject aGO in Scene.sObjects.ToArray())
				Scene.destroyNow(aGO);
			Scene.sDestroyQueue.Clear();
			Scene.sHover = Scene.sPressed = null;
			Scene.sPress = Scene.sRelease = false;
			Input.sButton = false;
			Input.sKeyDown = KeyCode.None;
			Input.sMouse = Vector3.zero;
			GUI.sPressed = null;
			GUI.sShown.Clear();
			Time.sTime = 0;
			Resources.sCache.Clear();
			Application.sQuit = false;
			Social.Active = null;
			Errors.Clear();
			PlayerPrefs.sValues = null;
			if (!inKeepPrefs && System.IO.File.Exists(PlayerPrefs.sFile))
				System.IO.File.Delete(PlayerPrefs.sFile);
		}
	}
}
