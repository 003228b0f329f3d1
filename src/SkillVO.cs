/*
 * Plain data holder for one skill: name, type, effect id, attack count and an attack range,
 * exposed as read/write properties with no checks. A new instance starts with a null name and all
 * numbers at zero.
 */
using UnityEngine;

public class SkillVO {
	
	private string skillName;
	private int skillType;
	private int skillEffectID;
	private int attackNum;
	/// <summary>
	/// Nothing here keeps AttackRangeMin at or below AttackRangeMax; callers set both freely.
	/// </summary>
	private int attackRangeMin;
	private int attackRangeMax;
	
	
	public SkillVO ()
	{
	}

	public string SkillName {
		get {
			return this.skillName;
		}
		set {
			skillName = value;
		}
	}
	
	public int SkillType {
		get {
			return this.skillType;
		}
		set {
			skillType = value;
		}
	}
	
	public int SkillEffectID {
		get {
			return this.skillEffectID;
		}
		set {
			skillEffectID = value;
		}
	}
	
	public int AttackNum {
		get {
			return this.attackNum;
		}
		set {
			attackNum = value;
		}
	}
	
	public int AttackRangeMin {
		get {
			return this.attackRangeMin;
		}
		set {
			attackRangeMin = value;
		}
	}
	
	public int AttackRangeMax {
		get {
			return this.attackRangeMax;
		}
		set {
			attackRangeMax = value;
		}
	}
}
