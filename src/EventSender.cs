/*
 * Holds one server request: form fields, a sequential id, the method name and, after a reply, the
 * raw and parsed text. Sender queues these objects, sends getBytes as the POST body, and runs
 * fCallBack once mRequestCame is set.
 */
using System.Collections.Generic;
using System.Text;

/**
 * Событие при отправки на сервер.
 **/
public class EventSender {
	private static int msCount = 0;
	public delegate void eventBack(EventSender inTarget);
	public eventBack fCallBack;
	public int mID;
	
	public Dictionary<string, string> mData;
	public Dictionary<string, string> mParseData = new Dictionary<string, string>();
	public string mMethod = string.Empty;
	
	public bool mRequestCame;
	public string mTextFromServer = string.Empty;
	public bool mError;
	
	/**
	 * Конструктор.
	 **/
	public EventSender(Dictionary<string, string> inData)
	{
		mData = inData;
		// The counter is static and pre-incremented, so the first request gets id 1.
		mID = ++msCount;
		if (mData.ContainsKey("method")){		// Класс данные должны содержать ключ метода работы.
			mMethod = mData["method"];
		}
	}
	
	/**
	 * Получить данные для отправки.
	 **/
	public byte[] getBytes()
	{
		string aS = string.Empty;
		foreach(KeyValuePair <string, string> aData in mData) {
			if (aS != string.Empty)
				aS += "&";
		    // Fields are URL-escaped and joined in dictionary order, e.g. a="1 2", b="x" gives
		    // "a=1%202&b=x".
		    aS += System.Uri.EscapeDataString(aData.Key) + "=" + System.Uri.EscapeDataString(aData.Value);
		}
		
		// Преобразовать структуру в двоичные данные.
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] aBytesData = encoding.GetBytes(aS);	
		return aBytesData;
	}
	
	/**
	 * Данные результата от сервера.
	 **/
	public void setTextFromServer(string inText)
	{
		mTextFromServer = inText;
		ParseText(inText);
		// Set last, so the queue only sees the request as done after parsing.
		mRequestCame = true;
	}
	
	/**
	 * Разбор текста.
	 **/
	public void ParseText(string inText)
	{
		if (inText != "Turn saved!") {
			if (inText != "null") {
				// The trailing '&' is trimmed so Split yields no empty entry, e.g. "uid=5&n=a&"
				// gives uid→5 and n→a.
				string[] aPair = inText.TrimEnd('&').Split('&');
				foreach(string aS in aPair) {
					string[] aPair2 = aS.Split('=');
					mParseData.Add(aPair2[0], aPair2[1]);
				}
			} else {
				mParseData["uid"] = "empty";	
			}
		}
	}
}
