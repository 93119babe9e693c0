// Stand-in for the game's HTTP servers (the other-games catalogue and the game server), bound to
// 127.0.0.1 and reached through the http_proxy setting. GET serves www/ by the URL's path; POST to
// /game/ answers the posted pairs as key=value&...
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class StandInServer
{
	TcpListener mListener;
	string mRoot;

	public StandInServer(int inPort)
	{
		mRoot = Path.Combine(AppContext.BaseDirectory, "www");
		mListener = new TcpListener(IPAddress.Loopback, inPort);
		mListener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
		mListener.Start();
		new Thread(accept) { IsBackground = true }.Start();
	}

	public int Port { get { return ((IPEndPoint)mListener.LocalEndpoint).Port; } }

	public void Stop()
	{
		mListener.Stop();
	}

	void accept()
	{
		try {
			while (true) {
				TcpClient aClient = mListener.AcceptTcpClient();
				Task.Run(() => serve(aClient));
			}
		} catch (SocketException) {
		} catch (ObjectDisposedException) {
		}
	}

	void serve(TcpClient inClient)
	{
		using (inClient)
		using (NetworkStream aStream = inClient.GetStream()) {
			string[] aHead = readHead(aStream).Split("\r\n");
			string[] aRequest = aHead[0].Split(' ');
			int aLength = 0;
			foreach (string aLine in aHead)
				if (aLine.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
					aLength = int.Parse(aLine.Substring(15).Trim());
			byte[] aBody = new byte[aLength];
			for (int aRead = 0; aRead < aLength; )
				aRead += aStream.Read(aBody, aRead, aLength - aRead);

			string aPath = aRequest[1].StartsWith("/") ? aRequest[1] : new Uri(aRequest[1]).AbsolutePath;
			string aFile = Path.Combine(mRoot, Uri.UnescapeDataString(aPath).TrimStart('/'));
			string aStatus = "200 OK";
			byte[] aAnswer;
			if (aRequest[0] == "POST" && aPath == "/game/")
				aAnswer = answer(Encoding.UTF8.GetString(aBody));
			else if (aRequest[0] == "GET" && File.Exists(aFile))
				aAnswer = File.ReadAllBytes(aFile);
			else {
				aStatus = "404 Not Found";
				aAnswer = new byte[0];
			}
			byte[] aHeader = Encoding.ASCII.GetBytes("HTTP/1.1 " + aStatus + "\r\nContent-Length: " + aAnswer.Length + "\r\nConnection: close\r\n\r\n");
			aStream.Write(aHeader, 0, aHeader.Length);
			aStream.Write(aAnswer, 0, aAnswer.Length);
		}
	}

	static string readHead(NetworkStream inStream)
	{
		StringBuilder aHead = new StringBuilder();
		int aByte;
		while (!aHead.ToString().EndsWith("\r\n\r\n") && (aByte = inStream.ReadByte()) >= 0)
			aHead.Append((char)aByte);
		return aHead.ToString();
	}

	/** The game server's answer: each posted pair, as key=value&. **/
	static byte[] answer(string inPosted)
	{
		StringBuilder aAnswer = new StringBuilder();
		foreach (string aPair in inPosted.Split('&', StringSplitOptions.RemoveEmptyEntries))
			aAnswer.Append(aPair.Contains('=') ? aPair : aPair + "=").Append('&');
		return Encoding.UTF8.GetBytes(aAnswer.ToString());
	}

	static void Main(string[] inArgs)
	{
		StandInServer aServer = new StandInServer(inArgs.Length > 0 ? int.Parse(inArgs[0]) : 8080);
		Console.WriteLine("stand-in server on 127.0.0.1:" + aServer.Port);
		Thread.Sleep(Timeout.Infinite);
	}
}
