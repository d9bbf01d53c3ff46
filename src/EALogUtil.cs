/*
 * Shows each logged exception in a confirm popup whose message is the log text and stack trace
 * joined by an underscore; other log types do nothing.
 */
using UnityEngine;
public class EALogUtil{
	public static void HandleLog(string msg, string stackTrace, LogType type){

		string newMsg = msg;

		if(type==LogType.Exception){
			newMsg = msg+"_"+stackTrace;

			Popup.ScrollPopup popup = new Popup.ScrollPopup ();
			popup.Title = "Null Error Trace";
			popup.Message = newMsg;
			popup.Monetary = null;
			popup.FirstBtn_Txt = "UI_Confirm";
			popup.Popup((ok) => { });
			if (PopupManager.Instance != null) {
				(PopupManager.Instance).Push(popup,true);
			}
		}
	}
}
