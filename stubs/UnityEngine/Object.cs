// Stand-in for the Unity engine (not Unity itself): its object model, Object, GameObject, Component,
// Behaviour and MonoBehaviour, with only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		internal bool mPendingDestroy;
		string mName = string.Empty;

		public virtual string name { get { return mName; } set { mName = value; } }

		public static bool operator ==(Object inA, Object inB)
		{
			bool aNullA = (object)inA == null || inA.mDestroyed;
			bool aNullB = (object)inB == null || inB.mDestroyed;
			if (aNullA || aNullB)
				return aNullA && aNullB;
			return ReferenceEquals(inA, inB);
		}

		public static bool operator !=(Object inA, Object inB)
		{
			return !(inA == inB);
		}

		public static implicit operator bool(Object inObject)
		{
			return inObject != null;
		}

		public static Object Instantiate(Object inOriginal)
		{
			if (inOriginal is GameObject)
				return Scene.clone(inOriginal as GameObject, null, true);
			Component aComponent = inOriginal as Component;
			GameObject aClone = Scene.clone(aComponent.gameObject, null, true);
			return aClone.mComponents[aComponent.gameObject.mComponents.IndexOf(aComponent)];
		}

		public static void Destroy(Object inObject)
		{
			if (inObject == null || inObject.mPendingDestroy)
				return;
			inObject.mPendingDestroy = true;
			Scene.sDestroyQueue.Add(inObject);
		}

		public static void DestroyImmediate(Object inObject)
		{
			Scene.destroyNow(inObject);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActive = true;
		internal bool mAsset;
		Transform mTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string inName)
		{
			name = inName;
			mAsset = Scene.sLoadingAsset;
			mTransform = (Transform)AddComponent(typeof(Transform));
			if (!mAsset)
				Scene.sObjects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public bool activeSelf { get { return mActive; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		internal bool activeInHierarchy
		{
			get
			{
				// An object waiting on Destroy counts as inactive here, while in Unity it stays
				// active until the end of the frame.
				for (Transform aT = mTransform; aT != null; aT = aT.parent)
					if (!aT.gameObject.mActive || aT.gameObject.mPendingDestroy || aT.gameObject.mDestroyed)
						return false;
				return !mAsset;
			}
		}

		public static GameObject Find(string inName)
		{
			foreach (GameObject aGO in Scene.sObjects)
				if (aGO.name == inName && aGO.activeInHierarchy)
					return aGO;
			return null;
		}

		public void SetActive(bool inActive)
		{
			mActive = inActive;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type inType)
		{
			Component aComponent = (Component)Activator.CreateInstance(inType, true);
			aComponent.mGameObject = this;
			mComponents.Add(aComponent);
			return aComponent;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component aComponent in mComponents)
				if (aComponent is T)
					return (T)aComponent;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public Renderer renderer { get { return mGameObject.renderer; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return mGameObject.particleEmitter; } }

		public T GetComponent<T>() where T : Component
		{
			return mGameObject.GetComponent<T>();
		}

		/** Engine work of a frame (animations). **/
		internal virtual void tick()
		{
		}

		/** Copy of an engine component's state, for Instantiate. **/
		internal virtual Component cloneTo(GameObject inGO)
		{
			Component aClone = (Component)MemberwiseClone();
			aClone.mGameObject = inGO;
			aClone.mPendingDestroy = false;
			return aClone;
		}

		/** A prefab attribute: the public field or property of that name. **/
		internal virtual void setParam(string inName, string inValue)
		{
			FieldInfo aField = GetType().GetField(inName);
			if (aField != null) {
				aField.SetValue(this, Prefab.convert(inValue, aField.FieldType));
				return;
			}
			PropertyInfo aProperty = GetType().GetProperty(inName);
			if (aProperty == null)
				throw new ArgumentException("No member " + inName + " in " + GetType().Name);
			aProperty.SetValue(this, Prefab.convert(inValue, aProperty.PropertyType));
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mStarted;
		internal List<IEnumerator> mRoutines = new List<IEnumerator>();

		public void StartCoroutine(IEnumerator inRoutine)
		{
			if (inRoutine.MoveNext())
				mRoutines.Add(inRoutine);
		}

		public static void print(object inMessage)
		{
			Debug.Log(inMessage);
		}

		/** A script's clone: a new instance with the public fields copied, as Unity serializes them. **/
		internal override Component cloneTo(GameObject inGO)
		{
			Component aClone = (Component)Activator.CreateInstance(GetType(), true);
			aClone.mGameObject = inGO;
			// Values are copied as they stand, so a list is shared and a reference into the cloned
			// hierarchy still points at the original, where Unity copies lists and remaps such
			// references to the clone.
			foreach (FieldInfo aField in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				aField.SetValue(aClone, aField.GetValue(this));
			((Behaviour)aClone).enabled = enabled;
			return aClone;
		}
	}
}
