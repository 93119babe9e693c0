using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/** The other-games screen and Sender, through the stand-in server that http_proxy points at. **/
public class NetworkTests
{
	static int sPort;
	static StandInServer sServer;

	/** One port for the whole run, since HttpClient reads http_proxy once. **/
	static void serve()
	{
		if (sServer != null)
			return;
		sServer = new StandInServer(sPort);
		if (sPort == 0) {
			sPort = sServer.Port;
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + sPort);
		}
	}

	static void stop()
	{
		sServer.Stop();
		sServer = null;
	}

	[Fact]
	public void OtherGamesListsTheServersGamesAndOpensOne()
	{
		serve();
		Game.Start();
		Game.Printed();
		Game.Tap("b_othergames");
		Assert.Contains("[ads] banner hidden", Game.Printed());
		string aScreen = Game.Screen;
		foreach (string aText in new[] { "Other games", "Garden Match", "Match flowers of a colour", "Bee Path", "Seed Sorter" })
			Assert.Contains("\"" + aText + "\"", aScreen);
		Assert.Contains("Game.game0_setting *\n          t_gamename\n            text \"Garden Match\"\n          t_gamedesc\n            text \"Match flowers of a colour\"\n          g_new\n          g_free\n", aScreen);
		Assert.Contains("text \"Lead the bee to every flower\"\n          g_free\n          o_icon", aScreen);
		Assert.Contains("text \"Sort the seeds into pots\"\n          g_new\n          o_icon", aScreen);
		Assert.NotNull(GameObject.Find("o_icon").renderer.material.mTextures["_MainTex"].mBytes);

		Game.Tap("Game.game1_setting");
		Assert.Contains("[url] https://example.com/games/bee-path", Game.Printed());
		Game.Tap("ab_back");
		Assert.Contains("[ads] banner shown", Game.Printed());
		Assert.Contains("main_menu(Clone)", Game.Screen);
	}

	[Fact]
	public void OtherGamesStaysEmptyWhileTheServerIsDownAndKeepsAsking()
	{
		serve();
		// Serving then stopping fixes the port and the proxy setting while nothing listens, so the
		// screen's first request fails.
		stop();
		Game.Start();
		Game.Tap("b_othergames");
		Assert.DoesNotContain("Game.game0_setting", Game.Screen);
		serve();
		Host.Run(1);
		// After the restart, one second of 30 frames is enough for the screen to ask again and
		// show the list.
		Assert.Contains("Game.game0_setting", Game.Screen);
	}

	[Fact]
	public void SenderSendsOneAtATimeInOrderAndResendsAFailure()
	{
		serve();
		Host.Reset(false);
		Sender aSender = new GameObject().AddComponent<Sender>();
		List<string> aAnswers = new List<string>();
		EventSender.eventBack aCallBack = inEvent => aAnswers.Add(inEvent.mParseData["method"] + inEvent.mParseData["turn"]);

		aSender.sendMessage(new Dictionary<string, string> { { "method", "move" }, { "turn", "1" } }).fCallBack = aCallBack;
		aSender.sendMessage(new Dictionary<string, string> { { "method", "save" }, { "turn", "2" } }).fCallBack = aCallBack;
		// The call passing true returns null, and turn 3 never appears in the answers checked
		// below.
		Assert.Null(aSender.sendMessage(new Dictionary<string, string> { { "method", "save" }, { "turn", "3" } }, true));
		aSender.sendMessage(new Dictionary<string, string> { { "method", "move" }, { "turn", "4" } }).fCallBack = aCallBack;
		Host.Run(1);
		Assert.Equal(new[] { "move1", "save2", "move4" }, aAnswers);

		stop();
		EventSender aFailed = aSender.sendMessage(new Dictionary<string, string> { { "method", "end" }, { "turn", "5" } });
		aFailed.fCallBack = aCallBack;
		// Half a second is 15 frames with nothing listening, and the send is expected to be
		// flagged as failed with no answer added.
		Host.Run(0.5f);
		Assert.True(aFailed.mError);
		Assert.Equal(3, aAnswers.Count);
		serve();
		Host.Run(0.5f);
		// Once the server is back, the same failed send is answered, as the fourth entry.
		Assert.Equal("end5", aAnswers[3]);
	}
}
