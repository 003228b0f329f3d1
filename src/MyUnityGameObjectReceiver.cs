/*
 * Receives billing callbacks as string messages, prepends each one to an in-memory log readable
 * through logInfo, and writes most of them to the Unity console. OnRequestPurchaseResponse is the
 * only callback that grants items. On RESULT_OK it maps the product ID that IABConnection stored
 * before the request to a code for GameEngine.PurchaseCorns; on any other result it passes FAIL
 * along with the message. OnPurchaseResponse parses the message as JSON into a PurchaseInfo and
 * hands it to AndroidPurchases.UpdatePurchase.
 */
using UnityEngine;

public class MyUnityGameObjectReceiver : MonoBehaviour {
	string _log;
	public string logInfo {
		get { return _log; }
	}
	
	public void OnBillingSupported(string message) {
		BillingLog("OnBillingSupported: " + message );
		Debug.Log("OnBillingSupported  enter  message="+message);
	}
	
	public void OnPurchaseStateChange(string message) {
		BillingLog("OnPurchaseStateChange: " + message );
		Debug.Log("OnPurchaseStateChange  enter  message="+message);
	}
	
	public void OnRequestPurchaseResponse(string message) {
		BillingLog("OnRequestPurchaseResponse: " + message );
		Debug.Log("OnRequestPurchaseResponse  enter  message="+message);
		
		// The comparison is exact and case-sensitive. A null message would throw here.
		if(message.Equals("RESULT_OK")) {
			// Each branch reads PurchaseID again. For example, after Buy2800Coins it holds
			// "jb_2800coins", so the third branch sends "2800C". If PurchaseID is null, this
			// Equals call throws.
			if(IABConnection.GetInstance().PurchaseID.Equals("jb_400coins")) {
				GameEngine.GetInstance().PurchaseCorns("400C", string.Empty);
			}
			else if(IABConnection.GetInstance().PurchaseID.Equals("jb_1440coins")) {
				GameEngine.GetInstance().PurchaseCorns("1440C", string.Empty);
			}
			else if(IABConnection.GetInstance().PurchaseID.Equals("jb_2800coins")) {
				GameEngine.GetInstance().PurchaseCorns("2800C", string.Empty);
			}
			else if(IABConnection.GetInstance().PurchaseID.Equals("jb_6400coins")) {
				GameEngine.GetInstance().PurchaseCorns("6400C", string.Empty);
			}
			else if(IABConnection.GetInstance().PurchaseID.Equals("jb_20000coins")) {
				GameEngine.GetInstance().PurchaseCorns("20000C", string.Empty);
			}
			else if(IABConnection.GetInstance().PurchaseID.Equals("jb_nolifelimit")) {
				GameEngine.GetInstance().PurchaseCorns("NOLIMITLIFE", string.Empty);
			}
			else if(IABConnection.GetInstance().PurchaseID.Equals("jb_extlife")) {
				GameEngine.GetInstance().PurchaseCorns("EXTLIFE", string.Empty);
			}
			else if(IABConnection.GetInstance().PurchaseID.Equals("jb_disablead")) {
				GameEngine.GetInstance().PurchaseCorns("REMOVEAD", string.Empty);
			}
			else {
				// An ID outside the eight known ones grants nothing. It shows a warning that
				// contains the response message, not the ID.
				MessageWindow.GetInstance().ShowWarning(string.Format("Purchased item: [{0}]", message));
			}
		}
		else {
			// Every result other than RESULT_OK is reported with the code FAIL and the raw message
			// as the second argument, whatever the item was.
			GameEngine.GetInstance().PurchaseCorns("FAIL", message);
		}
	}
	
	public void OnRestoreTransactionsResponse(string message) {
		BillingLog("OnRestoreTransactionsResponse: " + message );
		Debug.Log("OnRestoreTransactionsResponse  enter  message="+message);
	}
	
	public void OnPurchaseResponse(string message) {
		BillingLog("OnPurchaseResponse: " + message );	
		Debug.Log("OnPurchaseResponse  enter");
		
		// Returns early when the mapper yields null, so UpdatePurchase is only ever called with a
		// parsed object.
		PurchaseInfo info = IABLitJson.JsonMapper.ToObject<PurchaseInfo>(message);
		if( null == info )
			return;
		AndroidPurchases.UpdatePurchase(info);
	}
	
	public void OnError(string message) {
		BillingLog("OnError: " + message );
	}
	
	private void BillingLog(string logInfo) {
		// Puts the newest entry first. Because _log starts as null, logging A and then B gives "A"
		// plus a newline, then "B", newline, "A", newline. The log grows for the whole life of the
		// component.
		_log = logInfo + System.Environment.NewLine + _log;
	}
}
