using UnityEngine;
//
//a switch of the setting window: its sprite shows "On" or "Off", a click flips the setting
//
public class SettingSwitch : MonoBehaviour {
	/// <summary>
	/// Which setting: 0 magic effect, 1 background music, 2 sound effects.
	/// </summary>
	public int setting;
	
	// The window is made anew each time it opens, so the switch shows the saved value each time.
	void Start () {
		Show();
	}
	
	/// <summary>
	/// Plays the click sound, then flips the setting through SettingManager, which saves it.
	/// </summary>
	void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		SettingManager manager = SettingManager.GetInstance();
		bool enable = !IsOn();
		if (setting == 0)
		{
			manager.SetMagicEffectEnable(enable);
		}
		else if (setting == 1)
		{
			manager.SetBGMEnable(enable);
		}
		else
		{
			manager.SetSEEnable(enable);
		}
		Show();
	}
	
	bool IsOn()
	{
		SettingManager manager = SettingManager.GetInstance();
		return setting == 0 ? manager.IsMagicEffectEnable() : setting == 1 ? manager.IsBGMEnable() : manager.IsSEEnable();
	}
	
	void Show()
	{
		(GetComponent(typeof(UISprite)) as UISprite).spriteName = IsOn() ? "On" : "Off";
	}
}
