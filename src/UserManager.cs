/*
 * Keeps the player's profile in one fixed 25-byte record: name, high score, current stage, coin
 * balance and three flags. The lazily created singleton loads that record through DataManager on
 * first request. A record of any other length is replaced by defaults, which are written back at
 * once. Most setters rewrite the whole record through Flush, while the ad flag is kept separately
 * in PlayerPrefs.
 */
using UnityEngine;

public class UserManager
{
	private int _highScore;
	private string _name;
	private int _stage;
	private int _corns;
	private bool _plus2Min;
	private bool _plus5Min;
	
	const string RECORD_NAME = "UserRecord";
	/// <summary>
	/// Layout: bytes 0-9 name, 10-13 high score, 14-17 stage, 18-21 coins, 22 and 23 the two time
	/// flags, 24 the review flag; 10 + 3 × 4 + 3 = 25.
	/// </summary>
	const int RECORD_LEN = 25;
	const int NAME_LEN = 10;
	
	private bool _notifiedForReview;
	private string _lastPlayDate;
	
	public int CONTINUE_COST_CORNS = 500;
	public int CHUI_COST_CORNS = 300;
	public int HINT_COST_CORNS = 50;
	public int REFRESH_COST_CORNS = 50;
	public int TIMEPLUS_COST_CORNS = 100;

	const string AD_DISABLE_RECORD = "AdDisableRecord";

	/// <summary>
	/// Kept in PlayerPrefs outside the record; any stored value other than 1 reads as false.
	/// </summary>
	public bool AdDisabled
	{
		get
		{
			return (PlayerPrefs.GetInt(AD_DISABLE_RECORD, 0) == 1);
		}
		set
		{
			PlayerPrefs.SetInt(AD_DISABLE_RECORD, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	static UserManager _instance;
	
	private UserManager() 
	{
		Init();
	}
	
	public static UserManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new UserManager();
		}
		
		return _instance;
	}
	
	private void InitDefault()
	{
		_highScore = 0;
		_name = "HIGH SCORE";
		_stage = 1;
		_corns = 500;
		_plus2Min = false;
		_plus5Min = false;
		
		_notifiedForReview = false;
	}
	
	private void Init() 
	{
		ParseRecord(DataManager.loadRecord(RECORD_NAME));
	}
	
	private void ParseRecord(byte[] data)
	{
		// Any length but 25, including an empty load, resets the profile to defaults and saves it.
		if(data.Length == 0 || data.Length != RECORD_LEN)
		{
			Debug.Log("User data parse record failed.");
			InitDefault();
			Flush();
			return;
		}
		Debug.Log("User data parse record succeed.");
		
		// Reads all 10 name bytes and drops the zero bytes that pad a shorter name on save.
		_name = System.Text.Encoding.Default.GetString(data, 0, NAME_LEN).TrimEnd('\0');
		// BitConverter uses the machine's byte order both here and in Flush, so the record reads
		// back as written on the same platform.
		_highScore = System.BitConverter.ToInt32(data, NAME_LEN);
		_stage = System.BitConverter.ToInt32(data, 14);
		_corns = System.BitConverter.ToInt32(data, 18);
		_plus2Min = System.BitConverter.ToBoolean(data, 22);
		_plus5Min = System.BitConverter.ToBoolean(data, 23);
		_notifiedForReview = System.BitConverter.ToBoolean(data, 24);
	}

	public void Flush()
	{
		// A new zeroed buffer, so a name shorter than 10 bytes is padded with zeros that
		// ParseRecord trims.
		byte[] data = new byte[RECORD_LEN];

		// Copies the whole encoding of the name; SetUserName keeps it within NAME_LEN bytes.
		byte[] name = System.Text.Encoding.Default.GetBytes(_name);
		BufferTool.CopyMemory(data, 0, name, 0, name.Length);
		BufferTool.CopyMemory(data, NAME_LEN, System.BitConverter.GetBytes(_highScore), 0, 4);
		BufferTool.CopyMemory(data, 14, System.BitConverter.GetBytes(_stage), 0, 4);
		BufferTool.CopyMemory(data, 18, System.BitConverter.GetBytes(_corns), 0, 4);
		BufferTool.CopyMemory(data, 22, System.BitConverter.GetBytes(_plus2Min), 0, 1);
		BufferTool.CopyMemory(data, 23, System.BitConverter.GetBytes(_plus5Min), 0, 1);
		BufferTool.CopyMemory(data, 24, System.BitConverter.GetBytes(_notifiedForReview), 0, 1);
		
		DataManager.saveRecord(RECORD_NAME, data);
	}
	
	public void SetUserName(string name)
	{
		if(name.Equals(string.Empty))
		{
			_name = "HIGH SCORE";
		}
		
		// Drops whole letters from the end until the encoded name fits in NAME_LEN bytes.
		int[] letterStarts = System.Globalization.StringInfo.ParseCombiningCharacters(name);
		int count = letterStarts.Length;
		_name = name;
		while(System.Text.Encoding.Default.GetByteCount(_name) > NAME_LEN)
		{
			// Each pass cuts the name back to the start of its last remaining letter. For example,
			// "ABCDEFGHIJKL", at one byte per letter, loses L and then K and stops at 10 bytes.
			_name = name.Substring(0, letterStarts[--count]);
		}
		
		Flush();
	}
	
	public string GetUserName()
	{
		if(_name == null)
		{
			return "HIGH SCORE";
		}
		
		if(_name.Equals(string.Empty))
		{
			return "HIGH SCORE";
		}
		
		if(_name.Length <= 0)
		{
			return "HIGH SCORE";
		}
		
		return _name;
	}
	
	public void SetNewHighScore(int newHighScore)
	{
		// Stores the value without comparing it with the old high score, so the caller decides
		// whether it is higher.
		_highScore = newHighScore;
		Flush();
	}
	
	public int GetHighScore()
	{
		return _highScore;
	}

	public int Stage
	{
		get
		{
			return _stage;
		}
		set
		{
			_stage = value;
			Flush();
		}
	}
	
	public void AddCorns(int amount)
	{
		_corns += amount;
		// Caps the balance, e.g. 99950 plus 100 stores 99999; UseCorns floors it at 0, so 30 minus
		// 50 stores 0.
		if(_corns > 99999)
		{
			_corns = 99999;
		}
		
		Flush();
	}
	
	public void UseCorns(int amount)
	{
		_corns -= amount;
		if(_corns < 0)
		{
			_corns = 0;
		}
		
		Flush();
	}

	public int Corns
	{
		get
		{
			return _corns;
		}
		// Clamps to 0..99999 before saving, the same range that AddCorns and UseCorns keep.
		set
		{
			_corns = value;
			if(_corns < 0)
			{
				_corns = 0;
			}
			if(_corns > 99999) 
			{
				_corns = 99999;
			}
			
			Flush();
		}
	}
	
	public bool Plus2Min
	{
		get
		{
			return _plus2Min;
		}
		set
		{
			_plus2Min = value;
			Flush();
		}
	}
	
	public bool Plus5Min
	{
		get
		{
			return _plus5Min;
		}
		set
		{
			_plus5Min = value;
			Flush();
		}
	}

	public bool NotifiedForReview
	{
		get
		{
			return _notifiedForReview;
		}
		// Does not call Flush, so a change is saved only when another setter next writes the
		// record.
		set
		{
			_notifiedForReview = value;
		}
	}
}
