/*
 * Starts in-app billing through AndroidPurchases when the component starts, records itself as the
 * shared instance, and stops billing when it is destroyed. Each Buy method first stores the
 * product ID in purchaseID and then asks AndroidPurchases to purchase that same ID, so that a
 * later billing response can be matched to the item it belongs to.
 */
using UnityEngine;


public class IABConnection : MonoBehaviour {

	private static IABConnection _instance;
	/// <summary>
	/// Holds only the latest request. A second Buy call before the first response arrives
	/// overwrites it, and the response is then matched against the newer ID.
	/// </summary>
	private string purchaseID;  // Which item is purchasing
	
	public string PurchaseID {
		get {return this.purchaseID;}
	}
		
	void Start () {
		AndroidPurchases.Load();
		
        // _instance stays null until Start runs, so GetInstance returns null if it is called
        // earlier.
        _instance = this;
	}

	public static IABConnection GetInstance() {
		return _instance;
	}
	// Gets called when the application quits
	void OnDestroy() {
		AndroidPurchases.StopInAppBilling();
	}
	void Update () {
	
	}
	
	
	//--------------------------------------------
	// Purchase corns
	//--------------------------------------------
	public void Buy400Coins() {
		this.purchaseID = "jb_400coins";	
		AndroidPurchases.PurchaseItem("jb_400coins");
	}
	
	public void Buy1440Coins() {
		this.purchaseID = "jb_1440coins";
		AndroidPurchases.PurchaseItem("jb_1440coins");
	}
	
	public void Buy2800Coins() {
		this.purchaseID = "jb_2800coins";
		AndroidPurchases.PurchaseItem("jb_2800coins");
	}

	public void Buy6400Coins() {
		this.purchaseID = "jb_6400coins";
		AndroidPurchases.PurchaseItem("jb_6400coins");
	}

	public void Buy20000Coins() {
		this.purchaseID = "jb_20000coins";
		AndroidPurchases.PurchaseItem("jb_20000coins");
	}
	
	//---------------------------------------------
	// Purchase life
	
	public void BuyNoLimitLifePackAPP() {
		this.purchaseID = "jb_nolifelimit";
		AndroidPurchases.PurchaseItem("jb_nolifelimit");
	}
	
	
	public void BuyExternalLifePack() {
		this.purchaseID = "jb_extlife";
		AndroidPurchases.PurchaseItem("jb_extlife");
	}

	public void BuyDisableAD() {
		this.purchaseID = "jb_disablead";
		AndroidPurchases.PurchaseItem("jb_disablead");
	}
}
