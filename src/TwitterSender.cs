using UnityEngine;

/**
 * Отправка сообщения в твиттер.
 **/
public class TwitterSender {
	/**
	 * Открыть страницу твита с текстом.
	 **/
	public static void doTweet(string inText)
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(inText));
	}
}
