/*
 * Shows a banner of prop buttons that slides between two local heights with iTween and turns
 * button presses into board effects. NotifyPropsButtonClicked applies add-time and refresh at once
 * and charges their price. The five targeted props are only armed in _pressedProp. A later
 * InvokePropEffect call with the clicked cell applies the armed prop, charges its price and
 * disarms it. The instance registers itself in Start, so GetInstance returns null until then.
 */
using UnityEngine;

public class GamePropsBannerView : MonoBehaviour {

	private const int HIDE_POS_Y = -1200;
	private const int SHOW_POS_Y = -896;
	
	/// <summary>
	/// Prop type codes passed to NotifyPropsButtonClicked and held in _pressedProp; NONE means
	/// nothing is armed.
	/// </summary>
	public const int PROP_TYPE_NONE = 0;
	public const int PROP_TYPE_ADD_TIME = 1;
	public const int PROP_TYPE_CHUI = 2;
	public const int PROP_TYPE_DESTORY_ROW = 3;
	public const int PROP_TYPE_DESTROY_COLUM = 4;
	public const int PROP_TYPE_DESTROY_BOMB = 5;
	public const int PROP_TYPE_DESTORY_TYPE = 6;
	public const int PROP_TYPE_REFRESH = 7;
	
	
	private static GamePropsBannerView _instance = null;

	public UISprite buttonAddTime;
	public UISprite buttonChui;
	public UISprite buttonDestroyRow;
	public UISprite buttonDestroyColum;
	public UISprite buttonDestroyBomb;
	public UISprite buttonDestroyType;
	public UISprite buttonRefresh;
	
	/// <summary>
	/// Coin prices charged through UseCorns; targeted props are charged when used in
	/// InvokePropEffect, not when armed.
	/// </summary>
	public int priceAddTime;
	public int priceChui;
	public int priceDestroyRow;
	public int priceDestroyColum;
	public int priceDestroyBomb;
	public int priceDestroyType;
	public int priceRefresh;

	public float tweenTime = 1.0f;
	
	/// <summary>
	/// The armed targeted prop, or PROP_TYPE_NONE; add-time and refresh are never stored here.
	/// </summary>
	int _pressedProp;

	// Use this for initialization
	void Start () {
		_instance			= this;
		_pressedProp		= PROP_TYPE_NONE;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public static GamePropsBannerView GetInstance () {
		return _instance;
	}
	
	public void HideWindow () {
		// Only the local y changes, so the banner keeps its x and z while moving.
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.localPosition.x, HIDE_POS_Y, transform.localPosition.z),
		                                      "time",tweenTime,
		                                      "islocal", true,
		                                      "onComplete", "OnWindowHideComplete",
		                                      "onCompleteTarget", gameObject
		                                     ));
	}
	
	void OnWindowHideComplete () {

	}
	
	public void ShowWindow () {
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.localPosition.x, SHOW_POS_Y, transform.localPosition.z),
		                                      "time",tweenTime,
		                                      "islocal", true,
		                                      "onComplete", "OnWindowShowComplete",
		                                      "onCompleteTarget", gameObject
		                                     ));
	}
	
	void OnWindowShowComplete () {
		// The stage target banner appears only when StageManager's move count still equals the one
		// StageData reports.
		if (StageData.GetInstance ().GetStageMoves () == StageManager.GetInstance ().StageMoves) {
			MessageWindow.GetInstance ().ShowStageTargetBanner();
		}
	}
	
	public void NotifyPropsButtonClicked (int propType) {
		// Every button is tinted back to opaque white before the press is handled, including when
		// the press disarms a prop.
		buttonAddTime.color 	= new Color (1.0f, 1.0f, 1.0f, 1.0f);
		buttonChui.color 		= new Color (1.0f, 1.0f, 1.0f, 1.0f);
		buttonDestroyRow.color 	= new Color (1.0f, 1.0f, 1.0f, 1.0f);
		buttonDestroyColum.color	= new Color (1.0f, 1.0f, 1.0f, 1.0f);
		buttonDestroyBomb.color	= new Color (1.0f, 1.0f, 1.0f, 1.0f);
		buttonDestroyType.color	= new Color (1.0f, 1.0f, 1.0f, 1.0f);
		buttonRefresh.color 	= new Color (1.0f, 1.0f, 1.0f, 1.0f);
		
		// Pressing the armed prop again disarms it without charging; for example, armed 3 and a
		// press of 3 gives NONE.
		if (_pressedProp == propType) {
			_pressedProp = PROP_TYPE_NONE;
			return;
		}
		
		switch (propType) {
		// Immediate props leave _pressedProp as it is, so an armed prop stays armed, and each
		// repeated press applies and charges again.
		case PROP_TYPE_ADD_TIME:
			GameEngine.GetInstance().AddTime(60.0f);
			UserManager.GetInstance ().UseCorns(priceAddTime);
			MusicManager.GetInstance().PlaySE(34, 100, 3);
			break;
		// A targeted prop replaces any prop armed earlier and charges nothing yet.
		case PROP_TYPE_CHUI:
			_pressedProp = propType;
			break;
		case PROP_TYPE_DESTORY_ROW:
			_pressedProp = propType;
			break;
		case PROP_TYPE_DESTROY_COLUM:
			_pressedProp = propType;
			break;
		case PROP_TYPE_DESTROY_BOMB:
			_pressedProp = propType;
			break;
		case PROP_TYPE_DESTORY_TYPE:
			_pressedProp = propType;
			break;
		case PROP_TYPE_REFRESH:
			GameEngine.GetInstance().GameReinit();
			UserManager.GetInstance ().UseCorns(priceRefresh);
			break;
		default:
			break;
		}
	}
	
	public int PressedPropType () {
		return _pressedProp;
	}
	
	/// <summary>
	/// Returns true and applies the effect at (xCo, yCo) only when a targeted prop is armed;
	/// otherwise it returns false and changes nothing. Only the destroy-type case reads cubeType
	/// and clickedCube.
	/// </summary>
	public bool InvokePropEffect (int xCo, int yCo, int cubeType, GameObject clickedCube = null) {

		bool result = false;
		switch (_pressedProp) {
		case PROP_TYPE_CHUI:
			result	= true;
			// The prop is disarmed before the engine call, so any further call returns false until
			// a prop is armed again.
			_pressedProp = PROP_TYPE_NONE;
			GameEngine.GetInstance().DestroyCubeByChui(xCo, yCo);
			buttonChui.color 	= new Color (1.0f, 1.0f, 1.0f, 1.0f);
			UserManager.GetInstance ().UseCorns(priceChui);
			break;
		case PROP_TYPE_DESTORY_ROW:
			result	= true;
			_pressedProp = PROP_TYPE_NONE;
			buttonDestroyRow.color 	= new Color (1.0f, 1.0f, 1.0f, 1.0f);
			GameEngine.GetInstance().InvokePowerGemEx(xCo, yCo, GameCube.POWER_DESTROY_ROW, -1);
			UserManager.GetInstance ().UseCorns(priceDestroyRow);
			break;
		case PROP_TYPE_DESTROY_COLUM:
			result	= true;
			_pressedProp = PROP_TYPE_NONE;
			buttonDestroyColum.color 	= new Color (1.0f, 1.0f, 1.0f, 1.0f);
			GameEngine.GetInstance().InvokePowerGemEx(xCo, yCo, GameCube.POWER_DESTROY_COLUM, -1);
			UserManager.GetInstance ().UseCorns(priceDestroyColum);
			break;
		case PROP_TYPE_DESTROY_BOMB:
			result	= true;
			_pressedProp = PROP_TYPE_NONE;
			buttonDestroyBomb.color 	= new Color (1.0f, 1.0f, 1.0f, 1.0f);
			GameEngine.GetInstance().InvokePowerGemEx(xCo, yCo, GameCube.POWER_BOMB, -1);
			UserManager.GetInstance ().UseCorns(priceDestroyBomb);
			break;
		case PROP_TYPE_DESTORY_TYPE:
			result	= true;
			_pressedProp = PROP_TYPE_NONE;
			buttonDestroyType.color 	= new Color (1.0f, 1.0f, 1.0f, 1.0f);
			// The clicked cube goes to the engine before the type-clearing power fires with that
			// cell's cube type; the other powers get -1.
			GameEngine.GetInstance().SetSuperBombTargetCube(clickedCube);
			GameEngine.GetInstance().InvokePowerGemEx(xCo, yCo, GameCube.POWER_DESTROY_THIS_TYPE, cubeType);
			UserManager.GetInstance ().UseCorns(priceDestroyType);
			break;
		default:
			break;
		}
		
		return result;
	}
	
}
