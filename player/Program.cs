// The host's part of the game, as Unity's player would do it headless: it builds the first scene,
// runs frames, reads one command a line from standard input and prints the screen.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/** The first scene: "Main Camera" with Sounds and ShowAdMob, and the splash screen. **/
	public static void BuildScene(string[] inComponents)
	{
		if (inComponents.Length > 0) {
			GameObject aGO = new GameObject("Main");
			foreach (string aName in inComponents)
				typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(typeof(SplashScreen).Assembly.GetType(aName, true)).Invoke(aGO, null);
			return;
		}
		GameObject aCamera = new GameObject("Main Camera");
		Sounds aSounds = aCamera.AddComponent<Sounds>();
		aSounds.musicBackGround = source(aCamera, "musicBackGround");
		aSounds.levelComplited = source(aCamera, "levelComplited");
		aSounds.click = source(aCamera, "click");
		aSounds.scissor = source(aCamera, "scissor");
		aSounds.flower = source(aCamera, "flower");
		aCamera.AddComponent<ShowAdMob>();
		new GameObject("SplashScreen").AddComponent<SplashScreen>();
	}

	static AudioSource source(GameObject inParent, string inName)
	{
		GameObject aGO = new GameObject(inName);
		aGO.transform.parent = inParent.transform;
		return aGO.AddComponent<AudioSource>();
	}

	static void Main(string[] inArgs)
	{
		// The scripts' server addresses reach only this machine, through the stand-in server.
		if (Environment.GetEnvironmentVariable("http_proxy") == null)
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:8080");
		BuildScene(inArgs);
		Host.Run(2);
		string aLine;
		while (!Host.Quit && (aLine = Console.ReadLine()) != null) {
			string[] aWords = aLine.Trim().Split(' ');
			string aRest = aLine.Trim().Substring(aWords[0].Length).Trim();
			bool aDone = true;
			switch (aWords[0]) {
				case "":
					continue;
				case "show":
					Console.Write(Host.Show());
					break;
				case "tap":
					int aNumber = 1;
					if (aWords.Length > 2 && int.TryParse(aWords[aWords.Length - 1], out aNumber))
						aRest = aRest.Substring(0, aRest.LastIndexOf(' '));
					else
						aNumber = 1;
					aDone = Host.Tap(aRest, aNumber);
					break;
				case "drag":
					aDone = aWords.Length == 3 && Host.Drag(aWords[1], aWords[2]);
					break;
				case "scroll":
					Host.Scroll(float.Parse(aRest, CultureInfo.InvariantCulture));
					break;
				case "escape":
					Host.Escape();
					break;
				case "gui":
					Host.Gui(aRest);
					break;
				case "wait":
					Host.Run(float.Parse(aRest, CultureInfo.InvariantCulture));
					break;
				default:
					Console.WriteLine("commands: show, tap NAME [N], drag NAME NAME, scroll DY, escape, gui LABEL, wait SECONDS");
					continue;
			}
			if (!aDone)
				Console.WriteLine("nothing to " + aLine.Trim());
			Host.Run(2);
		}
	}
}
