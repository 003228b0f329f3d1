/*
 * Holds combat bonus values for the player character and, in parallel ai-prefixed fields, for the
 * AI side, behind a lazily created singleton. Dodge and critical rolls draw a random integer from
 * 0 to 999 and compare it with the rate times 1000. The other getters return stored amounts. The
 * running superimposed attack bonus grows on each CharacterAttack or AIAttack call until that
 * side's Reset method zeroes its values.
 */
using UnityEngine;

public class HaloManager {
	public const int HALO_CRITICAL = 1;
	public const int HALO_VAMPIRE	= 2;
	public const int HALO_DODGE = 3;
	public const int HALO_ATTACK_PLUS = 4;
	public const int HALO_ATTACK_SUPERIMPOSED = 5;
	
	private static HaloManager _instance;
	//Halo Themaic skill init Value;
	private float critRate;
	private float critAmt;
	private float vampireAmt;
	private float dodgeAmt;
	private int attackPlusAmt;
	private int attackSuperimposedAmt;
	/// <summary>
	/// Running attack bonus that grows by attackSuperimposedAmt on each CharacterAttack call; the
	/// Reset methods clear it.
	/// </summary>
	private int attackSuperimposedAmtCurrent;
	private float protectionAmt;
	
	private float aiCritRate;
	private float aiCritAmt;
	private float aiVampireAmt;
	private float aiDodgeAmt;
	private int aiAttackPlusAmt;
	private int aiAttackSuperimposedAmt;
	/// <summary>
	/// This is the AI counterpart of attackSuperimposedAmtCurrent, and AIAttack adds
	/// aiAttackSuperimposedAmt to it.
	/// </summary>
	private int aiAttackSuperimposedAmtCurrent;
	private float aiProtectionAmt;
	
	private HaloManager() {
	}
	

	public static HaloManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new HaloManager();
		}
		return _instance;
	}
	
	public void InitCharacterHalo()
	{
		Debug.Log("InitCharacterHalo dodgeAmt =" + dodgeAmt);
		UpdateCharacterHalo();
	}
	
	public void InitAIHalo()
	{
		UpdateAIHalo();
	}
	
	public void UpdateCharacterHalo()
	{
		
	}
	
	public void UpdateAIHalo()
	{
		
	}
	
	public void ResetCharacterHalo()
	{
		critRate = 0;
		critAmt = 0;
		vampireAmt = 0;
		dodgeAmt = 0;
		attackPlusAmt = 0;
		attackSuperimposedAmt = 0;
		attackSuperimposedAmtCurrent = 0;
		protectionAmt = 0;
	}
	
	public void ResetAIHalo()
	{
		aiCritRate = 0;
		aiCritAmt = 0;
		aiVampireAmt = 0;
		aiDodgeAmt = 0;
		aiAttackPlusAmt = 0;
		aiAttackSuperimposedAmt = 0;
		aiAttackSuperimposedAmtCurrent = 0;
		aiProtectionAmt = 0;
	}
	
	public bool AIHaloDodge()
	{
		if(aiDodgeAmt <= 0)
			return false;
		// Integer Random.Range excludes 1000, so an amount of 0.25 passes for draws 0 to 249, a 25
		// percent chance, and an amount of 1 or more always passes.
		if(Random.Range(0, 1000) < (aiDodgeAmt * 1000))
		{
			return true;	
		}
		return false;
	}
	
	
	public bool CharacterHaloDodge()
	{
		if(dodgeAmt <= 0)
			return false;
		
		if(Random.Range(0, 1000) < (dodgeAmt * 1000))
		{
			return true;	
		}
		return false;
		
	}
	
	public float AIHaloCritical()
	{
		// The result is a multiplier: an amount of 1 or less, or a rate of 0 or less, returns the
		// neutral 1 without drawing.
		if(aiCritAmt <= 1)
			return 1;
		if(aiCritRate <= 0)
			return 1;
		if(Random.Range(0, 1000) < (aiCritRate * 1000))
		{
			return aiCritAmt;
		}
		else
		{
			return 1;
		}
	}
	
	public float CharacterHaloCritical()
	{
		if(critAmt <= 1)
			return 1;
		if(critRate <= 0)
			return 1;
		// With critRate 0.1 and critAmt 2, draws 0 to 99 return 2 and the rest return 1.
		if(Random.Range(0, 1000) < (critRate * 1000))
		{
			return critAmt;
		}
		else
		{
			return 1;
		}
	}
	
	public float AIVampire()
	{
		return aiVampireAmt;
	}
	
	public float CharacterVampire()
	{
		return vampireAmt;
	}
	
	public int AIAttackPlusAmt()
	{
		return aiAttackPlusAmt;
	}
	
	public int CharacterAttackPlusAmt()
	{
		return attackPlusAmt;
	}
	
	public int AIAttackSuperimposedAmt()	
	{
		return aiAttackSuperimposedAmtCurrent;
	}
	
	public int CharacterAttackSuperimposedAmt()	
	{
		return attackSuperimposedAmtCurrent;
	}
	
	public void CharacterAttack()
	{
		attackSuperimposedAmtCurrent += attackSuperimposedAmt;
	}
	
	public float AIProtectionAmt()	
	{	
		return aiProtectionAmt;
	}
	public float CharacterProtectionAmt()	
	{		
		return protectionAmt;
	}
	
	public void AIAttack()
	{
		aiAttackSuperimposedAmtCurrent += aiAttackSuperimposedAmt;
	}
	
	
}
