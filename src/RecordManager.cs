/*
 * Saves the current game as one fixed 654-byte record: the cube grid as ints, then a saved flag,
 * score factor, last score, all-new flag and jewel count. The singleton constructor sizes the cube
 * cache to GameEngine columns × rows and loads the record once. A stored record of any other
 * length is replaced by defaults and written back. Save methods update fields and call Flush,
 * which rewrites the whole record, and ReadCubeDataFromRecord copies the cache into a caller's
 * grid.
 */
using UnityEngine;
using System;

// stores all data of current game
public class RecordManager {
	
	/************************
	 * SINGLETON
	 ************************/
	private static RecordManager _instance;
	
	/// <summary>
	/// The cache must be allocated before Init, because ParseRecord writes into it; GameEngine must
	/// already report colum and row on first access.
	/// </summary>
	private RecordManager(){
		_cubes = new int[TOTAL_CUBE_NUM];
		Init();
	}
	
	public static RecordManager GetInstance(){
		if(_instance == null){
			_instance = new RecordManager();
		}
		return _instance;
	}
	
	
	/**************************
	 * Data
	 ***************************/
	private const string RECORD_NAME = "CubeDataRecord";
	/// <summary>
	/// Layout: bytes 0–639 hold cubes at 4 bytes each (160 at most), 640 hasRecord, 641–644 score
	/// factor, 645–648 last score, 649 newCubes, 650–653 total jewels. The grid therefore has to
	/// fit in 160 cells.
	/// </summary>
	private const int RECORD_LEN = 654;
	private bool hasRecord;
	private int _scoreFactor;
	private int lastScore;
	private bool newCubes;
	private int totalJewels;
	
	// cube data cache
	private int[] _cubes;
	
	// total cube number
	private int TOTAL_CUBE_NUM{
		// Recomputed on every access, so it only matches _cubes.Length while GameEngine's grid
		// size stays as it was at construction.
		get{
			return GameEngine.GetInstance().colum * GameEngine.GetInstance().row;
		}
	}
	
	/**************************
	 * Methods
	 ***************************/
	
	// init record if record file not exist or bad
	private void InitDefault(){
		hasRecord = false;
		_scoreFactor = 1;
		lastScore = 0;
		newCubes = false;
		totalJewels = 0;
		
		for(int i=0; i<TOTAL_CUBE_NUM; i++){
			// Every cell defaults to -2.
			_cubes[i] = -2;
		}
	}
	// parse record
	private void ParseRecord(byte[] data)
	{
		// Any length other than 654, including an empty record, resets to defaults and saves them,
		// so the next load parses cleanly.
		if( data.Length==0
	    ||  data.Length != RECORD_LEN){
			Debug.Log("Record cube data parse failed.");
			InitDefault();
			Flush ();
			return;
		}
		
		Debug.Log("User data parse record succeed.");
		for(int i = 0; i < TOTAL_CUBE_NUM; i ++){
			// BitConverter uses the platform byte order both here and in Flush, so records
			// round-trip on the same platform.
			_cubes[i] = BitConverter.ToInt32(data, 4 * i);
		}
		hasRecord = BitConverter.ToBoolean(data, 640);
		_scoreFactor = BitConverter.ToInt32(data, 641);
		lastScore = BitConverter.ToInt32(data, 645);
		newCubes = BitConverter.ToBoolean(data, 649);
		totalJewels = BitConverter.ToInt32(data, 650);
	}
	// save record
	public void Flush(){
		byte[] record = new byte[RECORD_LEN];
		for(int i=0; i<TOTAL_CUBE_NUM; i++){
			// Cube i goes to offset 4*i; for example, cube 3 fills bytes 12–15.
			BufferTool.CopyMemory(record, 4 * i, BitConverter.GetBytes(_cubes[i]), 0, 4);
		}
		// GetBytes of a bool yields one byte, matching the single byte reserved for each flag.
		BufferTool.CopyMemory(record, 640, BitConverter.GetBytes(hasRecord), 0, 1);
		BufferTool.CopyMemory(record, 641, BitConverter.GetBytes(_scoreFactor), 0, 4);
		BufferTool.CopyMemory(record, 645, BitConverter.GetBytes(lastScore), 0, 4);
		BufferTool.CopyMemory(record, 649, BitConverter.GetBytes(newCubes), 0, 1);
		BufferTool.CopyMemory(record, 650, BitConverter.GetBytes(totalJewels), 0, 4);
		
		DataManager.saveRecord(RECORD_NAME, record);
	}
	
	private void Init()
	{
		ParseRecord(DataManager.loadRecord(RECORD_NAME));
	}
	
	// save current game as record
	public void SaveGame(int scoreFactor, int newTotalJewels, int score, int[,] cubeData, bool cubesAllNew = false)
	{
		// record save
		hasRecord = true;
		
		// normal game play
		_scoreFactor = scoreFactor;
		lastScore = score;
		newCubes = cubesAllNew;
		totalJewels = newTotalJewels;
		for (int i = 0; i < TOTAL_CUBE_NUM; i ++){
			// Row-major mapping: with colum 8, i = 19 goes to cubeData[2, 3].
			_cubes[i] = cubeData[i/GameEngine.GetInstance().colum, i%GameEngine.GetInstance().colum];
		}
		
		Flush ();
	}
	
	// save only score
	public void SaveScore(int score)
	{
		lastScore = score;
		Flush();
	}
	
	// remove saved game
	public void RemoveSavedGame(){
		Debug.Log("RecordManager RemoveSavedGame() enter");
		hasRecord = false;
		// Only the flag is cleared; the cube data, scores and jewels remain in the stored record.
		Flush ();
	}
	
	// check if has record
	public bool HasRecord(){
		return hasRecord;
	}
	
	// get score factor
	public int ScoreFactor{
		get { 
			Debug.Log("RecordManager  _scoreFactor=" + _scoreFactor);
			return _scoreFactor;
		}
	}
	
	// get last score
	public int Score{
		get {
			return lastScore;
		}
	}
	
	// if cubes of record are all new
	public bool CubesAllNew{
		get {
			return newCubes;
		}
	}
	
	public int TotalJewels{
		get {
			return totalJewels;
		}
	}
	
	// read cube data
	public void ReadCubeDataFromRecord(int[,] cubeData){
		for(int i = 0; i<TOTAL_CUBE_NUM; i++){
			Debug.Log("[" + i + "]=" + _cubes[i]);
			// Uses the same row-major mapping as SaveGame, so a saved grid reads back into the
			// same cells.
			cubeData[i/GameEngine.GetInstance().colum, i%GameEngine.GetInstance().colum] = _cubes[i];
		}
	}
	
}
