/*
 * Spawns a heal projectile under the UI camera that travels between two slots in one UI column,
 * then passes it the heal amount and side flag.
 */
using UnityEngine;

public class HealEffect : MonoBehaviour {
	
	public GameObject healEffectPrefab;
	private static HealEffect _instance;
	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	public static HealEffect GetInstance()
	{
		return _instance;
	}
	
	public void InvokHealingEffect(int fromIndex, int toIndex, bool ai, int healAmt) {
		int fromPosX;
		int fromPosY;
		int toPosX;
		int toPosY;
		//UI
		if(ai)
		{
			fromPosX = 360;
			toPosX = 360;
		}
		else
		{
			fromPosX = -400;
			toPosX = -400;
		}
		
		// Slots sit 90 units apart from y 200 downward: index 0 gives 200 and index 2 gives 20.
		fromPosY = 200 - 90 * fromIndex;
		toPosY = 200 - 90 * toIndex;
		GameObject newEffect = null;
		newEffect = Instantiate(healEffectPrefab) as GameObject;
		newEffect.transform.parent = UIManager.GetInstance().GetCamera().transform;
		newEffect.transform.localScale = new Vector3(1, 1, 1);
		HealScript healScript = newEffect.GetComponent(typeof(HealScript)) as HealScript;
		healScript.SetStartPosition(fromPosX, fromPosY, toPosX, toPosY, toIndex);
		healScript.SetAttackData(healAmt, ai);
	}
}
