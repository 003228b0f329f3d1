using UnityEngine;

/// <summary>
/// Plays the sound effects. soundEffects is indexed by effect id: the SE_ constants below and the
/// plain numbers the callers pass, 1 to 35.
/// </summary>
public class MusicManager : MonoBehaviour
{
	public const int SE_CANDY_DELETE_2 = 2;
	public const int SE_BUTTON = 4;
	public const int SE_DOUBLE_WHIZ = 5;
	public const int SE_WHIP_CRACK = 6;
	public const int SE_BLING_TIMEBONUS = 7;
	public const int SE_EARTHQUICK = 8;
	public const int SE_PUMP = 9;
	public const int SE_MAGIC_CLEAR_1 = 11;
	public const int SE_MAGIC_CLEAR_2 = 12;
	public const int SE_MAGIC_CLEAR_3 = 13;
	public const int SE_POWER_UP = 14;
	public const int SE_POWER_UP_2 = 15;
	public const int SE_HAMMER = 19;
	public const int SE_SELECT_1 = 20;
	public const int SE_SELECT_2 = 21;
	public const int SE_SELECT_3 = 22;
	public const int SE_SELECT_4 = 23;
	public const int SE_SELECT_5 = 24;
	public const int SE_SELECT_6 = 25;
	public const int SE_SELECT_7 = 26;
	public const int SE_SELECT_8 = 27;
	public const int SE_SELECT_9 = 28;
	public const int SE_SELECT_10 = 29;
	public const int SE_FREEZE_ATTACK = 30;
	public const int SE_EQUIP_ARMOUR = 32;
	public const int SE_STAR_DISMISS = 33;
	
	static MusicManager _instance;
	
	public AudioClip[] soundEffects;
	
	AudioSource _audioSource;
	
	void Start()
	{
		_instance = this;
		_audioSource = GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	public static MusicManager GetInstance()
	{
		return _instance;
	}
	
	/// <summary>
	/// Plays soundEffects[id] at volume/100 when sound effects are on. All channels share the one
	/// AudioSource.
	/// </summary>
	public void PlaySE(int id, int volume = 100, int channel = 1)
	{
		if (!SettingManager.GetInstance().IsSEEnable())
		{
			return;
		}
		
		
		_audioSource.PlayOneShot(soundEffects[id], volume / 100.0f);
	}
	
	public void PlayButtonClickSound()
	{
		PlaySE(SE_BUTTON);
	}
}
