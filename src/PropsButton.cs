/*
 * Prop selection button. A click with enough coins reports targetType to the banner view, then
 * tints the sprite dark if the banner now reports that type as pressed, and white otherwise. With
 * too few coins it opens the coin purchase window instead. While the button is held, OnPress
 * darkens it, and on release it applies the same pressed-type check.
 */
using UnityEngine;

public class PropsButton : MonoBehaviour {
	public int targetType = 1;
	public int coinsCost = 200;
	
	private UISprite _targetSprite;
	
	// Use this for initialization
	void Start () {
		_targetSprite = (UISprite)GetComponent(typeof(UISprite));
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick()
	{
		// insufficient coins
		if(UserManager.GetInstance().Corns < coinsCost){
			MessageWindow.GetInstance().PurchaseGoldCorns();
			return;
		}
		// sufficient coins
		else {
			MusicManager.GetInstance().PlayButtonClickSound();
			GamePropsBannerView.GetInstance().NotifyPropsButtonClicked(targetType);
			// The banner decides which prop is pressed after the notification, so its answer is
			// read back to keep the tint in step.
			if(GamePropsBannerView.GetInstance().PressedPropType() == targetType){
				_targetSprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			} else {
				_targetSprite.color = new Color(1, 1, 1, 1.0f);
			}
		}
	}
	
	void OnPress(bool pressed)
	{
		if (pressed){
			_targetSprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
		} else {
			if(GamePropsBannerView.GetInstance().PressedPropType() == targetType){
				_targetSprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			} else {
				_targetSprite.color = new Color(1, 1, 1, 1.0f);
			}
		}
	}
}
