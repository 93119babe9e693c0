// Stand-in for the Unity engine (not Unity itself): the engine components the scripts use. Nothing
// is drawn; a sound played prints one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Mesh : Object
	{
	}

	public class Texture2D : Object
	{
		internal byte[] mBytes;
	}

	public class Material : Object
	{
		internal Dictionary<string, Texture2D> mTextures = new Dictionary<string, Texture2D>();
		Dictionary<string, Vector2> mScales = new Dictionary<string, Vector2>();

		internal Material()
		{
		}

		public Material(Material inSource)
		{
			color = inSource.color;
			mTextures = new Dictionary<string, Texture2D>(inSource.mTextures);
			mScales = new Dictionary<string, Vector2>(inSource.mScales);
		}

		public Color color;

		public void SetTexture(string inName, Texture2D inTexture)
		{
			mTextures[inName] = inTexture;
		}

		public void SetTextureScale(string inName, Vector2 inScale)
		{
			mScales[inName] = inScale;
		}
	}

	public class Renderer : Component
	{
		Material mMaterial;
		bool mEnabled = true;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		public Material material
		{
			get
			{
				// A renderer with no material gets a new blank one and returns that same object
				// afterwards, where Unity hands back a per-renderer copy of the shared material.
				if (mMaterial == null)
					mMaterial = new Material();
				return mMaterial;
			}
			set { mMaterial = value; }
		}

		internal override Component cloneTo(GameObject inGO)
		{
			Renderer aClone = (Renderer)base.cloneTo(inGO);
			if (mMaterial != null)
				aClone.mMaterial = new Material(mMaterial);
			return aClone;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class BoxCollider2D : Behaviour
	{
	}

	public class ParticleEmitter : Component
	{
		public float maxSize;
	}

	public class AudioSource : Behaviour
	{
		/** A disabled source plays nothing, as in Unity. **/
		public void Play()
		{
			// Plays no clip: it only prints the object's name with any "(Clone)" removed.
			if (enabled && gameObject.activeInHierarchy)
				Console.WriteLine("[sound] " + name.Replace("(Clone)", string.Empty));
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Loop = 2
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1;
		public float length;
		internal string mName;
		internal bool mRunning;

		internal AnimationState copy()
		{
			return (AnimationState)MemberwiseClone();
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> mStates = new List<AnimationState>();

		public WrapMode wrapMode;

		public AnimationState this[string inName]
		{
			get { return mStates.Find(aState => aState.mName == inName); }
		}

		public bool isPlaying { get { return mStates.Exists(aState => aState.mRunning); } }

		public IEnumerator GetEnumerator()
		{
			return mStates.GetEnumerator();
		}

		/** Runs every clip from its time at its speed. **/
		public void Play()
		{
			// Every clip starts running here, while Unity's Play() with no name plays only the
			// default clip.
			foreach (AnimationState aState in mStates)
				aState.mRunning = true;
		}

		internal override void tick()
		{
			if (!enabled)
				return;
			foreach (AnimationState aState in mStates) {
				if (!aState.mRunning)
					continue;
				aState.time += aState.speed * Time.deltaTime;
				if (aState.time >= 0 && aState.time <= aState.length)
					continue;
				if (wrapMode == WrapMode.Loop && aState.length > 0)
					aState.time = ((aState.time % aState.length) + aState.length) % aState.length;
				else
					aState.mRunning = false;
			}
		}

		internal override Component cloneTo(GameObject inGO)
		{
			Animation aClone = (Animation)base.cloneTo(inGO);
			aClone.mStates = mStates.ConvertAll(aState => aState.copy());
			return aClone;
		}

		/** clips="name:seconds;name:seconds". **/
		internal override void setParam(string inName, string inValue)
		{
			if (inName != "clips") {
				base.setParam(inName, inValue);
				return;
			}
			foreach (string aClip in inValue.Split(';')) {
				string[] aParts = aClip.Split(':');
				AnimationState aState = new AnimationState();
				aState.mName = aParts[0];
				aState.length = float.Parse(aParts[1], CultureInfo.InvariantCulture);
				mStates.Add(aState);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	public class Animator : Behaviour
	{
		List<string> mNames = new List<string>();
		List<float> mLengths = new List<float>();
		int mIndex;
		float mTime;

		public float speed = 1;

		/** A stable hash of a "Layer.state" name. **/
		public static int StringToHash(string inName)
		{
			// This hash is not Unity's, so its numbers differ from the hashes Unity gives for the
			// same names.
			int aHash = 17;
			foreach (char aChar in inName)
				aHash = unchecked(aHash * 31 + aChar);
			return aHash == 0 ? 1 : aHash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int inLayer)
		{
			AnimatorStateInfo aInfo = new AnimatorStateInfo();
			aInfo.nameHash = mIndex < mNames.Count ? StringToHash(mNames[mIndex]) : 0;
			return aInfo;
		}

		/// <summary>
		/// Ignored in this stub, while Unity sets the named trigger parameter.
		/// </summary>
		public void SetTrigger(string inName)
		{
		}

		/** Jumps to the state of that name, with or without its layer. **/
		public void Play(string inName)
		{
			int aIndex = mNames.FindIndex(aName => aName == inName || aName.EndsWith("." + inName));
			if (aIndex >= 0) {
				mIndex = aIndex;
				mTime = 0;
			}
		}

		/** The states play in order, each for its length; one with no length lasts for ever. **/
		internal override void tick()
		{
			if (!enabled || mIndex >= mNames.Count || mLengths[mIndex] <= 0)
				return;
			mTime += Time.deltaTime * speed;
			if (mTime >= mLengths[mIndex]) {
				mTime = 0;
				mIndex++;
			}
		}

		/** states="Layer.state:seconds;Layer.state" (no seconds: for ever). **/
		internal override void setParam(string inName, string inValue)
		{
			if (inName != "states") {
				base.setParam(inName, inValue);
				return;
			}
			foreach (string aState in inValue.Split(';')) {
				string[] aParts = aState.Split(':');
				mNames.Add(aParts[0]);
				mLengths.Add(aParts.Length > 1 ? float.Parse(aParts[1], CultureInfo.InvariantCulture) : 0);
			}
		}
	}
}
