using UnityEngine;
using System.Diagnostics;

public class MessageOKButton : MonoBehaviour {
	
	void OnClick(){

		UnityEngine.Debug.Log("MessageOKButton  enter");
		
		MessageWindow.GetInstance().Hide();
		
		// Type is read after Hide(), so Hide() must leave it intact. Unlisted types just close the
		// window.
		switch(MessageWindow.GetInstance().Type)
		{
		case 1:
			UIManager.GetInstance().ShowView(UIManager.VIEW_ID.SHOP);
			break;
		case 2:
			UIManager.GetInstance().ShowView(UIManager.VIEW_ID.HELP);
			break;
		case 5:
			MessageWindow.GetInstance().PurchaseGoldCorns();
			break;
		case 6:
			UnityEngine.Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_STORE_ID");
			break;
		case 8:
			// Kills the process at once, skipping Unity's normal shutdown.
			Process.GetCurrentProcess ().Kill ();
			break;
		} 
	}
}
