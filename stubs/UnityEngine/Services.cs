// Stand-in for the Unity engine (not Unity itself): time, input, GUI, logging, the application,
// the screen, PlayerPrefs, WWW and Social. Devices print one line each to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		internal const float cStep = 1.0f / 30;
		internal static float sTime;

		/// <summary>
		/// This is a fixed 1/30 s a frame whatever the real time taken, unlike Unity, where
		/// deltaTime is the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return cStep; } }
		public static float time { get { return sTime; } }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		internal static KeyCode sKeyDown;
		internal static bool sButton;
		internal static Vector3 sMouse;

		public static bool GetKeyDown(KeyCode inKey) { return inKey == sKeyDown; }
		public static bool GetMouseButton(int inButton) { return inButton == 0 && sButton; }
		public static Vector3 mousePosition { get { return sMouse; } }
	}

	public static class GUI
	{
		internal static string sPressed;
		internal static List<string> sShown = new List<string>();

		/** True on the frame the player presses the button with that label. **/
		public static bool Button(Rect inRect, string inText)
		{
			// The Rect is ignored, so nothing is laid out or hit-tested as in Unity, and a press
			// is matched by label alone: two buttons with one label both return true.
			sShown.Add("[button] " + inText);
			return inText == sPressed;
		}

		public static void Label(Rect inRect, string inText)
		{
			if (inText != string.Empty)
				sShown.Add("[label] " + inText);
		}
	}

	public static class Debug
	{
		public static void Log(object inMessage) { Console.Error.WriteLine(inMessage); }
		public static void LogWarning(object inMessage) { Console.Error.WriteLine("Warning: " + inMessage); }
		public static void LogError(object inMessage) { Console.Error.WriteLine("Error: " + inMessage); }
	}

	public enum SystemLanguage
	{
		English = 10,
		Russian = 30
	}

	public static class Application
	{
		internal static bool sQuit;

		/** Russian when LANG starts with ru, else English. **/
		public static SystemLanguage systemLanguage
		{
			get
			{
				string aLang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				return aLang.StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;
			}
		}

		/** The folder that holds Resources/. **/
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }

		public static void Quit()
		{
			Console.WriteLine("[quit]");
			sQuit = true;
		}

		public static void OpenURL(string inUrl)
		{
			Console.WriteLine("[url] " + inUrl);
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	/** Kept in one file beside the build output, written on every change. **/
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> sValues;
		internal static string sFile { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> values
		{
			get
			{
				if (sValues == null) {
					sValues = new Dictionary<string, string>();
					if (File.Exists(sFile))
						foreach (string aLine in File.ReadAllLines(sFile)) {
							int aTab = aLine.IndexOf('\t');
							sValues[Uri.UnescapeDataString(aLine.Substring(0, aTab))] = Uri.UnescapeDataString(aLine.Substring(aTab + 1));
						}
				}
				return sValues;
			}
		}

		static void set(string inKey, string inValue)
		{
			values[inKey] = inValue;
			List<string> aLines = new List<string>();
			foreach (KeyValuePair<string, string> aPair in sValues)
				aLines.Add(Uri.EscapeDataString(aPair.Key) + "\t" + Uri.EscapeDataString(aPair.Value));
			File.WriteAllLines(sFile, aLines);
		}

		public static bool HasKey(string inKey) { return values.ContainsKey(inKey); }
		public static void SetInt(string inKey, int inValue) { set(inKey, inValue.ToString()); }
		public static void SetString(string inKey, string inValue) { set(inKey, inValue); }

		public static int GetInt(string inKey)
		{
			int aValue;
			return values.ContainsKey(inKey) && int.TryParse(values[inKey], out aValue) ? aValue : 0;
		}

		public static string GetString(string inKey)
		{
			return values.ContainsKey(inKey) ? values[inKey] : string.Empty;
		}
	}

	/** A real HTTP GET, or POST of the bytes; HttpClient honours http_proxy. **/
	public class WWW
	{
		static HttpClient sClient;
		Task mTask;
		string mError;
		byte[] mBytes;

		public WWW(string inUrl) : this(inUrl, null)
		{
		}

		public WWW(string inUrl, byte[] inPost)
		{
			if (sClient == null)
				sClient = new HttpClient();
			mTask = Task.Run(async () => {
				try {
					HttpResponseMessage aAnswer = inPost == null ? await sClient.GetAsync(inUrl)
						: await sClient.PostAsync(inUrl, new ByteArrayContent(inPost));
					mBytes = await aAnswer.Content.ReadAsByteArrayAsync();
					if (!aAnswer.IsSuccessStatusCode)
						mError = (int)aAnswer.StatusCode + " " + aAnswer.ReasonPhrase;
				} catch (Exception aException) {
					mError = aException.Message;
				}
			});
		}

		internal void wait()
		{
			mTask.Wait();
		}

		public string error { get { wait(); return mError; } }
		public string text { get { wait(); return mBytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(mBytes); } }

		public Texture2D texture
		{
			get
			{
				wait();
				Texture2D aTexture = new Texture2D();
				aTexture.mBytes = mBytes;
				return aTexture;
			}
		}
	}

	/** Forwards to Social.Active. **/
	public static class Social
	{
		/// <summary>
		/// This starts null, so each member below throws until a platform is assigned, unlike
		/// Unity, which supplies a default platform when Active is read unset.
		/// </summary>
		public static ISocialPlatform Active;

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}

		public static void ReportProgress(string inAchievementID, double inProgress, Action<bool> inCallback)
		{
			Active.ReportProgress(inAchievementID, inProgress, inCallback);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ShowLeaderboardUI();
		void ReportProgress(string inAchievementID, double inProgress, Action<bool> inCallback);
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> inCallback);
	}

	public interface IAchievement
	{
	}
}
