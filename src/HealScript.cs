/*
 * Moves a heal projectile in equal per-frame steps, which SetStartPosition sets, then pauses,
 * spawns the engine's wood heal effect and destroys itself.
 */
using UnityEngine;

public class HealScript : MonoBehaviour {
	const int FRAME_COUNT = 30;
	const int FRAME_COUNT_LAG = 15;
	bool _moving;
	float _speedX;
	float _speedY;
	int frameLag;
	float endX;
	float endY;
	int _heal;
	int _healIndex;
	bool _aiFlag;
	// Use this for initialization
	void Start () {
		frameLag = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(_moving)
		{
			// Stops within one step of the target on both axes; a zero step matches only an exact
			// hit.
			if(Mathf.Abs(endX - transform.localPosition.x) <= Mathf.Abs(_speedX) && Mathf.Abs(endY - transform.localPosition.y) <= Mathf.Abs(_speedY))
			{	
				_moving = false;
			}
			else
			{
				transform.localPosition = new Vector3((transform.localPosition.x + _speedX), (transform.localPosition.y + _speedY), -1.5f);
			}
		}
		else
		{
			frameLag++;
			// Counting from 0, the effect fires on the 16th idle frame.
			if(frameLag > FRAME_COUNT_LAG)
			{
				InvokeHealEffect();
				Destroy(gameObject);
			}
		}
	}
	
	public void InvokeHealEffect() {
		GameObject healEffect = null;
		healEffect = Instantiate(GameEngine.GetInstance().woodHealEffectPrefab) as GameObject;
		healEffect.transform.position = new Vector3(transform.position.x, transform.position.y - 0.12f, -0.26f);
	}
	
	public void SetStartPosition(float startx, float starty, float endx, float endy, int index)
	{
		_moving = true;
		transform.localPosition = new Vector3(startx, starty, -1.5f);
		// The path takes thirty steps, so y from 200 to 20 moves -6 per frame.
		_speedX = (endx - startx) / FRAME_COUNT;
		_speedY = (endy - starty) / FRAME_COUNT;
		endX = endx;
		endY = endy;
		_healIndex = index;
	}
	
	public void SetAttackData(int heal, bool ai)
	{
		_heal = heal;
		_aiFlag = ai;
	}
}
