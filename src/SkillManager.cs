/*
 * Keeps a sliding window of the last seven type values and checks it against a fixed list of skill
 * patterns. InitSkill must run before AddType or AddTypeEx, since both throw on a null queue.
 * Start must run before GetRepeatCount, which uses the scratch array Start allocates. AddType
 * appends a value, dropping the oldest when full, and invokes every matching skill. AddTypeEx also
 * ignores additions within 100 ms of the last accepted one, and it only reports whether any skill
 * matches. A Skill matches when the newest values, read backward, equal its pattern.
 */
using UnityEngine;
using System.Collections;

// New skill manager, can not be reused
public class SkillManager : MonoBehaviour {

	/// <summary>
	/// Also sizes each Skill's arrays, so a pattern longer than seven would overflow them.
	/// </summary>
	private const int QUEUE_SIZE = 7;
	private const int MIN_ADD_GAP_MS = 100; // Use time to distingush -> 2 hits too fast in ex mode metisort
	
	
	public GameObject skillEffectFirePrefab;
	public GameObject skillEffectWaterPrefab;
	public GameObject skillEffectWoodPrefab;
	public GameObject skillEffectStonePrefab;
	public GameObject skillEffectMetalPrefab;
	public GameObject skillEffectBlackPrefab;
	public GameObject skillEffectWhitePrefab;
	
	
	private Queue _queue;
	private ArrayList _skills;
	
	private int[] _tempArray;
		
	
	/// <summary>
	/// Starts at DateTime.MinValue, so the first AddTypeEx call always passes the gap check.
	/// </summary>
	private System.DateTime _lastAddTime;
	
	private static SkillManager _instance;
	
	//---------------------------
	void Start() {
		_instance = this;	
		_tempArray = new int[QUEUE_SIZE];	
	}

	// Update is called once per frame
	void Update () {
		
	}

	public static SkillManager GetInstance() {
		return _instance;
	}
	//-----------------------
	// Add after each match
	//-----------------------
	public void InitSkill() {
		// Returns at once if already initialised, so repeated calls keep the current queue and its
		// history.
		if(null != _queue)
			return;
		
		_queue = new Queue();
		
		_skills = new ArrayList();
		
		// The arguments are ID, pattern length, then the pattern. Each skill fires on two equal
		// values in a row; for example, skill 3 needs the two newest values to be 3 and 3.
		_skills.Add(new Skill(1,2, 1,1));
		_skills.Add(new Skill(2,2, 2,2));
		_skills.Add(new Skill(3,2, 3,3));
		_skills.Add(new Skill(4,2, 4,4));
		_skills.Add(new Skill(5,2, 5,5));
		_skills.Add(new Skill(6,2, 6,6));
		_skills.Add(new Skill(7,2, 7,7));

	}
	
	public bool AddTypeEx(int type) {
		System.DateTime now = System.DateTime.Now;
		
		// Example: adds at 0 ms and 60 ms. The second add is rejected and does not move
		// _lastAddTime, so a third add at 110 ms is accepted.
		if(now.Subtract(_lastAddTime).TotalMilliseconds < MIN_ADD_GAP_MS) {
			return false;
		}
		
		_lastAddTime = now;
		
		// Keeps at most seven values: the eighth add drops the oldest before enqueuing.
		if(_queue.Count >= QUEUE_SIZE) {
			_queue.Dequeue();
		}
		
		_queue.Enqueue(type);
		DisplayQueue();		
		
		return CheckSkillsEx();
	}
	
	public void AddType(int type) {
		if(_queue.Count >= QUEUE_SIZE) {
			_queue.Dequeue();
		}
		
		_queue.Enqueue(type);
		DisplayQueue();		
		
		CheckSkills();
	}
	
	public void DisplayQueue() {
	}
	
	// Support full fit -- Demon only
	public bool CheckSkillsEx() {
		foreach(Skill skill in _skills) {
			if(skill.IsFit(_queue)) {
				return true;
			}
		}	
		
		return false;
	}
	
	
	
	// No full fit
	public void CheckSkills() {
		// Invokes every matching skill, not just the first. With the current list at most one can
		// match, because each skill needs two copies of its own value.
		foreach(Skill skill in _skills) {
			if(skill.IsFit(_queue)) {
				InvokeSkill(skill.GetSkillID()); 
			}
		}	
	}
	
	/// <summary>
	/// Counts how many values at the tail equal the newest one. For example, a queue of 2,5,5,5
	/// gives 3, and an empty queue gives 1.
	/// </summary>
	public int GetRepeatCount() {
		int count = 1;
		
		if(_queue.Count <= 0) {
			return count;
			}
		
		int n = 0;
		
		// Copies the queue oldest-first into the scratch array so the tail can be walked by index.
		foreach(int value in _queue) {
			_tempArray[n++] = value;
		}
		
		int last = _tempArray[_queue.Count - 1];
		
		n = _queue.Count - 2;
		
		for(; n >= 0; n--) {
			if(_tempArray[n] != last) {
				break;
			}
			else {
				count++;
			}
		}
		
		return count;
	}
	
	public void InvokeSkill(int skillID) {
	}
	//----------------------
	// Private class
	//----------------------
	private class Skill {
		private int _skillID;
		private int _typeCount;
		private int[] _skillTypes;
		
		private int[] _tempArray;
		
		/// <summary>
		/// types must hold at least typeCount values. Unused slots of _skillTypes stay zero.
		/// </summary>
		public Skill(int skillID, int typeCount, params int[] types) {
			_skillID = skillID;
			_typeCount = typeCount; 
			_skillTypes = new int[QUEUE_SIZE];
			_tempArray = new int[QUEUE_SIZE];
			
			for(int i = 0; i < typeCount; i++)
				_skillTypes[i] = types[i];			
		}
		
		// Not fit -> has more
		// Fit - > so far
		public bool IsFit(Queue queue) {	
			//Create a temp arr
			//Ele 0   Ele 1	Ele 2
			//Type 1  Type 2  Type 3 (Last recent)
			
	
			if(queue.Count < _typeCount) {
				// A queue with fewer values than the pattern length cannot match.
				return false;	
			}
			
			int i = 0;
			int n = 0;
			
			// Read from head...
			foreach(int value in queue) {
				_tempArray[n++] = value;
			}
			
			// Walks backward from the newest value and compares against _skillTypes starting at
			// index 0, so the pattern is read newest-first. For example, the pattern (1,2) fits
			// when the newest value is 1 and the one before it is 2.
			n = queue.Count - 1;
			
			// Start from Ele 2

			
			// Count Not 0, very imp
			for(; n >= 0; n--) {
				if(_tempArray[n] != _skillTypes[i]) {
					return false;
				}
				i++;
				
				// We found last ele, must be match
				if(i == _typeCount) {
					return true;
				}
				
				
			}
			
			
			return false;	
			
		}
	
		
		//Should always fit
		public int GetSkillID() {	
			return _skillID;
		}
		
		
	}
}
