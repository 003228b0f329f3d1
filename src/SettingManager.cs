/*
 * Singleton holding three on/off settings (magic effect, background music, sound effects), stored
 * as a 3-byte record. The first GetInstance loads the record; any record that is not exactly 3
 * bytes resets all three to true and is saved at once. Each setter writes the whole record
 * straight away, so callers never need to call Flush themselves.
 */
using UnityEngine;
using System;

public class SettingManager {
	
	/************************
	 * SINGLETON
	 ************************/
	private static SettingManager _instance;
	
	private SettingManager(){
		// The constructor also assigns _instance, but it is the same object GetInstance stores, so
		// there is still only one instance.
		_instance = this;
		Init();
	}
	
	public static SettingManager GetInstance(){
		if(_instance == null){
			_instance = new SettingManager();
		}
		return _instance;
	}
	
	
	/**************************
	 * Data
	 ***************************/
	private const string RECORD_NAME = "SettingRecord";
	/// <summary>
	/// One byte per flag, in the order magic effect, BGM, SE.
	/// </summary>
	private const int RECORD_LEN = 3;// bool
	private bool _magicEffectEnable;
	private bool _bgmEnable;
	private bool _seEnable;
	
	
	/**************************
	 * Methods
	 ***************************/
	// init record if record file not exist or bad
	private void InitDefault(){
		_magicEffectEnable = true;
		_bgmEnable = true;
		_seEnable = true;
	}
	// parse record
	private void ParseRecord(byte[] data)
	{  
		// An empty or wrongly sized record falls back to defaults, which are flushed so the next
		// load succeeds.
		if( data.Length==0
		|| data.Length != RECORD_LEN){
			InitDefault();
			Debug.Log("Setting data parse record failed.");
			Flush();
			return;
		}
		
		Debug.Log("Setting data parse record succeed.");
		// Convert.ToBoolean on a byte gives true for any nonzero value.
		this._magicEffectEnable = Convert.ToBoolean(data[0]);
		this._bgmEnable = Convert.ToBoolean(data[1]);
		this._seEnable = Convert.ToBoolean(data[2]);
		Debug.Log("Setting data ParseRecord:" + _magicEffectEnable + "," + _bgmEnable + "," + _seEnable);
    }
	
	// save record
	public void Flush(){
		byte[] record = new byte[RECORD_LEN];
		// GetBytes of a bool gives a single byte, 1 or 0, which fills exactly one slot.
		BufferTool.CopyMemory(record , 0, BitConverter.GetBytes(this._magicEffectEnable), 0, 1);
		BufferTool.CopyMemory(record , 1, BitConverter.GetBytes(this._bgmEnable), 0, 1);
		BufferTool.CopyMemory(record , 2, BitConverter.GetBytes(this._seEnable), 0, 1);
		
		DataManager.saveRecord(RECORD_NAME, record);
		Debug.Log("Setting data Flush:" + _magicEffectEnable + "," + _bgmEnable + "," + _seEnable);
	}
	
	
	private void Init()
	{
		ParseRecord(DataManager.loadRecord (RECORD_NAME));
	}
	
	
	
	// magic effect
	public bool IsMagicEffectEnable(){
		return _magicEffectEnable;
	}
	
	public bool IsBGMEnable(){
		return _bgmEnable;
	}
	
	public bool IsSEEnable(){
		return _seEnable;
	}
	
	/// <summary>
	/// Every setter writes all three flags, not just the one that changed.
	/// </summary>
	public void SetMagicEffectEnable(bool enable){
		this._magicEffectEnable = enable;
		this.Flush();
	}
	
	public void SetBGMEnable(bool enable){
		this._bgmEnable = enable;
		this.Flush();
	}
	
	public void SetSEEnable(bool enable){
		this._seEnable = enable;
		this.Flush();
	}
}
