// Stand-in for the Facebook SDK for Unity (a sign-in and sharing service, not rebuilt). FB.Init goes
// through IOSFacebookLoader, which installs IOSFacebook; IOSFacebook signs in at once and prints the
// feed post it is given.
using System;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool inIsGameShown);
	public delegate void FacebookDelegate(FBResult inResult);

	public interface IFacebook
	{
		bool IsLoggedIn { get; }
		void Init(InitDelegate inOnInitComplete, HideUnityDelegate inOnHideUnity);
		void Login(string inScope, FacebookDelegate inCallback);
		void Feed(string inLinkName, string inLinkCaption, string inLinkDescription, string inPicture, FacebookDelegate inCallback);
		void Logout();
	}

	public static class FBComponentFactory
	{
		/** The component on the SDK's own object, added on first use. **/
		public static T GetComponent<T>() where T : MonoBehaviour
		{
			GameObject aGO = GameObject.Find("UnityFacebookSDKPlugin");
			if (aGO == null)
				aGO = new GameObject("UnityFacebookSDKPlugin");
			T aComponent = aGO.GetComponent<T>();
			if (aComponent == null)
				aComponent = aGO.AddComponent<T>();
			return aComponent;
		}
	}

	public class IOSFacebook : MonoBehaviour, IFacebook
	{
		bool mLoggedIn;

		public bool IsLoggedIn { get { return mLoggedIn; } }

		public void Init(InitDelegate inOnInitComplete, HideUnityDelegate inOnHideUnity)
		{
			inOnInitComplete();
		}

		public void Login(string inScope, FacebookDelegate inCallback)
		{
			mLoggedIn = true;
			inCallback(new FBResult());
		}

		public void Feed(string inLinkName, string inLinkCaption, string inLinkDescription, string inPicture, FacebookDelegate inCallback)
		{
			Console.WriteLine("[facebook] feed: " + inLinkName + " | " + inLinkCaption + " | " + inLinkDescription + " | " + inPicture);
			if (inCallback != null)
				inCallback(new FBResult());
		}

		public void Logout()
		{
			mLoggedIn = false;
		}
	}
}

public class FBResult
{
	public string Error;
}

public static class FB
{
	static IFacebook sFacebook;
	static InitDelegate sOnInitComplete;
	static HideUnityDelegate sOnHideUnity;

	public static bool IsLoggedIn { get { return sFacebook != null && sFacebook.IsLoggedIn; } }

	/** The first call installs the SDK through its loader. **/
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		sOnInitComplete = onInitComplete;
		sOnHideUnity = onHideUnity;
		if (sFacebook == null)
			FBComponentFactory.GetComponent<IOSFacebookLoader>();
		else
			sFacebook.Init(onInitComplete, onHideUnity);
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		sFacebook.Login(scope, callback);
	}

	public static void Feed(string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", FacebookDelegate callback = null)
	{
		sFacebook.Feed(linkName, linkCaption, linkDescription, picture, callback);
	}

	public static void Logout()
	{
		sFacebook.Logout();
	}

	/** Installs the platform's IFacebook that its subclass supplies, then initializes it. **/
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		void Start()
		{
			sFacebook = fb;
			sFacebook.Init(sOnInitComplete, sOnHideUnity);
			Destroy(this);
		}
	}
}
