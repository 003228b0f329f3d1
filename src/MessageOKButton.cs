/*
 * Hides the shared message window, then acts on the window's Type: opens a view, starts a gold
 * purchase, opens a review page or ends the process.
 */
using UnityEngine;
using System.Diagnostics;

public class MessageOKButton : MonoBehaviour {
	
	void OnClick(){

		UnityEngine.Debug.Log("MessageOKButton  enter");
		
		MessageWindow.GetInstance().Hide();
		
		// A Type with no matching case does nothing beyond hiding the window.
		switch(MessageWindow.GetInstance().Type)
		{
		case MessageWindow.MESSAGE_WINDOW_NEW_GAME_CONFIRM:
			UIManager.GetInstance().ShowView(UIManager.VIEW_ID.SHOP);
			break;
		case MessageWindow.MESSAGE_WINDOW_BUY_CORNS_CONFIRM:
			UIManager.GetInstance().ShowView(UIManager.VIEW_ID.HELP);
			break;
		case MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME:
			MessageWindow.GetInstance().PurchaseGoldCorns();
			break;
		case MessageWindow.MESSAGE_WINDOW_CUSTOMER_REVIEW:
			UnityEngine.Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_STORE_ID");
			break;
		case MessageWindow.MESSAGE_WINDOW_QUIT_GAME:
			// Ends the process at once, with no orderly engine shutdown.
			Process.GetCurrentProcess ().Kill ();
			break;
		} 
	}
}
