/*
 * In-app purchase button whose inspector-set enum picks which IAPConnection buy call a click
 * makes. Start greys out items that are already owned: the extra-life pack once max lives reach 8,
 * ad removal when ads are disabled, and unlimited life when it is active. OnClick repeats those
 * checks and returns without buying. Before each buy call the shared Purchasing flag on
 * IAPConnection is set, so a second click gets a warning instead of starting another purchase.
 */
using UnityEngine;

public class PurchaseCoinsButtonFruitSplash : MonoBehaviour {
	public enum PurchaseType {
		PURCHASE_COINS_400,
		PURCHASE_COINS_1440,
		PURCHASE_COINS_2800,
		PURCHASE_COINS_6400,
		PURCHASE_COINS_20000,
		PURCHASE_EXT_LIFE,
		PURCHASE_NO_LIMIT_LIFE,
		REMOVE_AD
	}
	
	/// <summary>
	/// This value drives both the grey-out checks and the choice of buy call.
	/// </summary>
	public PurchaseType _purchaseType;
	private UISprite _sprite;
	
	// Use this for initialization
	void Start () {
			
			_sprite = (UISprite)GetComponent(typeof(UISprite));
			// A 0.4 grey tint marks an owned item; the coin packs are never greyed out.
			if(_purchaseType == PurchaseType.PURCHASE_EXT_LIFE
			&& LifeManager.GetInstance().MaxLives >= 8){
				_sprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			}
			
			if(_purchaseType == PurchaseType.REMOVE_AD
			&& UserManager.GetInstance().AdDisabled){
				_sprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			}
			
			if(_purchaseType == PurchaseType.PURCHASE_NO_LIMIT_LIFE
			&& LifeManager.GetInstance().NoLimitLife){
				_sprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void CheckExtLife(){
	}
	
	void CheckRemoveAD(){
	}
	
	void OnClick()
	{		
		// These checks run again at click time, so an item bought after Start still blocks the
		// purchase.
		if(_purchaseType == PurchaseType.PURCHASE_EXT_LIFE
		&& LifeManager.GetInstance().MaxLives >= 8){
			_sprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			return;
		}
		
		if(_purchaseType == PurchaseType.REMOVE_AD
		&& UserManager.GetInstance().AdDisabled){
			_sprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			return;
		}
		
		if(_purchaseType == PurchaseType.PURCHASE_NO_LIMIT_LIFE
		&& LifeManager.GetInstance().NoLimitLife){
			_sprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			return;
		}

		MusicManager.GetInstance().PlayButtonClickSound();
		
		// The click sound plays before this check, so a click rejected here still makes a sound.
		if(IAPConnection.GetInstance().Purchasing){
			MessageWindow.GetInstance().ShowWarning("Processing previous request. Please wait!");
			return;
		}
		// Every enum value has a case below, so once the flag is set a buy call always follows.
		IAPConnection.GetInstance().Purchasing = true;
		
		switch(_purchaseType){
			case PurchaseType.PURCHASE_COINS_400:
			{
				IAPConnection.GetInstance().Buy400Corns();
				break;
			}
			case PurchaseType.PURCHASE_COINS_1440:
			{
				IAPConnection.GetInstance().Buy1440Corns();
				break;
			}
			case PurchaseType.PURCHASE_COINS_2800:
			{
				IAPConnection.GetInstance().Buy2800Corns();
				break;
			}
			case PurchaseType.PURCHASE_COINS_6400:
			{
				IAPConnection.GetInstance().Buy6400Corns();
				break;
			}
			case PurchaseType.PURCHASE_COINS_20000:
			{
				IAPConnection.GetInstance().Buy20000Corns();
				break;
			}
			case PurchaseType.PURCHASE_EXT_LIFE:
			{
				IAPConnection.GetInstance().BuyExternalLifePack();
				break;
			}
			case PurchaseType.PURCHASE_NO_LIMIT_LIFE:
			{
				IAPConnection.GetInstance().BuyNoLimitLifePackAPP();
				break;
			}
			case PurchaseType.REMOVE_AD:
			{
				IAPConnection.GetInstance().BuyDisableAD();
				break;
			}
		}
	}
}
