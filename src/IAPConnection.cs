/*
 * Gives the game one lazily created object for store actions. The coin, life and ad purchase
 * methods all forward to the IABConnection component, which records the product ID and starts the
 * billing request. GetFURL and GetFSourceApp return strings from natively linked functions, which
 * are declared with DllImport against __Internal. Purchasing is a plain flag that callers set and
 * read; nothing in this class changes it.
 */
using UnityEngine;
using System.Runtime.InteropServices;


public class IAPConnection {

	private const int IAP_CONNECTION_TIME_OUT = 60;
	
	
	[DllImport ("__Internal", EntryPoint="CanPurchase")]
	private static extern bool CanPurchase();

	[DllImport ("__Internal", EntryPoint="Buy400C")]
	private static extern void Buy400C();
	
	[DllImport ("__Internal", EntryPoint="Buy1440C")]
	private static extern void Buy1440C();
	
	[DllImport ("__Internal", EntryPoint="Buy2800C")]
	private static extern void Buy2800C();

	[DllImport ("__Internal", EntryPoint="Buy6400C")]
	private static extern void Buy6400C();
		
	[DllImport ("__Internal", EntryPoint="Buy20000C")]
	private static extern void Buy20000C();


	[DllImport ("__Internal", EntryPoint="BuyLifePack")]
	private static extern void BuyLifePack();	
	
	[DllImport ("__Internal", EntryPoint="BuyNoLimitLifePack")]
	private static extern void BuyNoLimitLifePack();
	
	[DllImport ("__Internal", EntryPoint="BuyRemoveAD")]
	private static extern void BuyRemoveAD();
	
	
	[DllImport ("__Internal", EntryPoint="RestorePurchase")]
	private static extern void RestorePurchase();	

	[DllImport ("__Internal", EntryPoint="GetFacebookURL")]
	private static extern string GetFacebookURL();

	[DllImport ("__Internal", EntryPoint="GetFacebookSourceApp")]
	private static extern string GetFacebookSourceApp();
	//-------------
	// Private constructor
	private IAPConnection () {
	}
	
	
	private bool _purchasing;
	private static IAPConnection _instance;
	
	/// <summary>
	/// Creates the single instance on the first call and returns that same object on every later
	/// call.
	/// </summary>
	public static IAPConnection GetInstance() {
		if(_instance == null) {
			_instance = new IAPConnection();	
		}
			
		return _instance;
	}
	
	/// <summary>
	/// Returns the string from the native GetFacebookURL call unchanged.
	/// </summary>
	public string GetFURL() {
		return GetFacebookURL();
			
	}
		
	public string GetFSourceApp() {
		return GetFacebookSourceApp();	
	}
	
	public void ReadProductInfo() {
	}
		
	
	public bool NetworkActive() {
		// Fake method, Android doesn't have this, alway return true		
		return true; 
	}
	
	
	/// <summary>
	/// Throws a NullReferenceException if the IABConnection component has not run Start yet,
	/// because GetInstance then returns null. The same holds for every Buy method below.
	/// </summary>
	public void Buy400Corns() {		
		IABConnection.GetInstance().Buy400Coins();
	}
	
	public void Buy1440Corns() {		
		IABConnection.GetInstance().Buy1440Coins();
	}
	
	public void Buy2800Corns() {	
		IABConnection.GetInstance().Buy2800Coins();
	}
	
	public void Buy6400Corns() {	
		IABConnection.GetInstance().Buy6400Coins();
	}
	
	public void Buy20000Corns() {	
		IABConnection.GetInstance().Buy20000Coins();
	}
		
	public void BuyNoLimitLifePackAPP() {	
		IABConnection.GetInstance().BuyNoLimitLifePackAPP();		
	}
	
	public void BuyExternalLifePack() {
		IABConnection.GetInstance().BuyExternalLifePack();
	}
	
	public void BuyDisableAD() {
		IABConnection.GetInstance().BuyDisableAD();
	}
	
	public void RestorePurchaseEx() {
	
	}

	/// <summary>
	/// Only stored here. Callers set it and read it back, and no purchase method in this class
	/// touches it.
	/// </summary>
	public bool Purchasing {
		get{return this._purchasing;}
		set{this._purchasing = value;}
	}
	

}
