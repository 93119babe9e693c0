// Stand-in for the Unity engine (not Unity itself): Transform, the object tree and its positions.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		Vector3 mLocalPosition = Vector3.zero;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = new Vector3(1, 1, 1);

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public int childCount { get { return mChildren.Count; } }

		/** Setting the parent keeps the world position and rotation, as Unity does. **/
		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 aPosition = position;
				Quaternion aRotation = rotation;
				Vector3 aScale = lossyScale;
				setParentRaw(value);
				position = aPosition;
				rotation = aRotation;
				Vector3 aParentScale = mParent == null ? new Vector3(1, 1, 1) : mParent.lossyScale;
				mLocalScale = new Vector3(aScale.x / aParentScale.x, aScale.y / aParentScale.y, aScale.z / aParentScale.z);
			}
		}

		internal void setParentRaw(Transform inParent)
		{
			if (mParent != null)
				mParent.mChildren.Remove(this);
			mParent = inParent;
			if (mParent != null)
				mParent.mChildren.Add(this);
		}

		/// <summary>
		/// This is internal here, while Unity's Transform.lossyScale is public, so game code can't
		/// read it from this stub.
		/// </summary>
		internal Vector3 lossyScale
		{
			get
			{
				Vector3 aScale = mParent == null ? new Vector3(1, 1, 1) : mParent.lossyScale;
				return new Vector3(aScale.x * mLocalScale.x, aScale.y * mLocalScale.y, aScale.z * mLocalScale.z);
			}
		}

		public Vector3 position
		{
			get
			{
				if (mParent == null)
					return mLocalPosition;
				Vector3 aScale = mParent.lossyScale;
				return mParent.position + mParent.rotation * new Vector3(mLocalPosition.x * aScale.x, mLocalPosition.y * aScale.y, mLocalPosition.z * aScale.z);
			}
			set
			{
				if (mParent == null) {
					mLocalPosition = value;
					return;
				}
				Vector3 aLocal = Quaternion.inverse(mParent.rotation) * (value - mParent.position);
				Vector3 aScale = mParent.lossyScale;
				mLocalPosition = new Vector3(aLocal.x / aScale.x, aLocal.y / aScale.y, aLocal.z / aScale.z);
			}
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.inverse(mParent.rotation) * value; }
		}

		public Transform GetChild(int inIndex)
		{
			return mChildren[inIndex];
		}

		/** A direct child by name; a path with '/' descends. **/
		public Transform Find(string inName)
		{
			Transform aNow = this;
			foreach (string aPart in inName.Split('/')) {
				Transform aFound = null;
				foreach (Transform aChild in aNow.mChildren)
					if (aChild.name == aPart && !aChild.gameObject.mDestroyed) {
						aFound = aChild;
						break;
					}
				if (aFound == null)
					return null;
				aNow = aFound;
			}
			return aNow;
		}

		public void Translate(float inX, float inY, float inZ)
		{
			position = position + TransformDirection(new Vector3(inX, inY, inZ));
		}

		public void Rotate(Vector3 inEulers)
		{
			mLocalRotation = mLocalRotation * Quaternion.Euler(inEulers);
		}

		public Vector3 TransformDirection(Vector3 inDirection)
		{
			return rotation * inDirection;
		}
	}
}
