using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * Сервер для работы с http.
 **/
public class Sender : MonoBehaviour {
	private string URL = "http://203.0.113.10/game/";
	private bool mBusy = false;	// Занят.
	List<EventSender> mEvents = new List<EventSender>();	// Очередь сообщений.
	
	/**
	 * Отправить сообщение.
	 **/
	public EventSender sendMessage(Dictionary <string, string> inData, bool inOnlyOne = false)
	{
		// Если запрос только один и есть такой в очереди, то добавлять не нужно.
		if (inOnlyOne) {
			if (inData.ContainsKey("method")) {
				string aString = inData["method"];
				for (int aInt = 0; aInt < mEvents.Count; aInt++) {
					EventSender aEv = mEvents[aInt];
					if (aEv.mMethod == aString) {
						return null;	
					}
				}
			}
		}
		
		EventSender aEvent = new EventSender(inData);
		mEvents.Add(aEvent);
		return aEvent;
	}
	
	void Update(){
		if (mBusy != true) {
			// Only the front request is ever sent, and callbacks fire strictly in queue order once
			// their answer has come.
			while ((mEvents.Count > 0) && (mEvents[0]).mRequestCame) {
				EventSender aEvent = mEvents[0];
				if (aEvent.fCallBack != null) {
					aEvent.fCallBack(aEvent); // Вызов события.
				}
				mEvents.Remove(aEvent);
			}
			if (mEvents.Count > 0) {
				// The flag stays set until the coroutine finishes, so only one request is in
				// flight at a time.
				mBusy = true;
				StartCoroutine(sendToServer(mEvents[0]));
			}
		}
	}
	
	/**
	 * Отправить данные на сервер.
	 **/
	private IEnumerator sendToServer(EventSender inEvent)
	{
		byte[] aBytesData = inEvent.getBytes();
		
		// Контролер отправки.
		WWW www = new WWW(URL, aBytesData);

		yield return www;

		// Ошибка соединения.
		if (www.error != null) {
			// A failed request never sets mRequestCame, so it stays at the head and is sent again
			// on the next frame until it succeeds.
			inEvent.mError = true;
			print("There was an error posting the high score: " + www.error);
			mBusy = false;
			yield break;
		}
		inEvent.mError = false;
		inEvent.setTextFromServer(www.text);
		mBusy = false;
	}
	
}
