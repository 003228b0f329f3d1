using UnityEngine;

/// <summary>
/// Bullet that moves in equal steps to a board cell, then triggers a splash there and destroys
/// itself.
/// </summary>
public class SplashTimeBulletScript : MonoBehaviour {
	public const int FLY_FRAMES = 30;
	
	private int _targetX;
	private int _targetY;
	
	private int frameIndex;
	private Vector3 targetPos;
	
	private Vector3 stepAmt;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Moves before the arrival check, so it arrives on its FLY_FRAMES-th step.
		transform.localPosition += stepAmt;
		if(frameIndex >= FLY_FRAMES - 1){
			// arrive
			GameEngine.GetInstance().NotifySplashAt(_targetX, _targetY);
			
			Destroy(gameObject);
		}
		
		frameIndex++;
	}
	
	public void SetTarget(int x, int y){
		_targetX = x;
		_targetY = y;
		targetPos = GameEngine.GetInstance().GetCubePosition(x, y);
		// The step is fixed from the current position, so SetTarget must be called after the
		// bullet is placed; stepAmt is zero until then.
		stepAmt = (targetPos - transform.localPosition)/FLY_FRAMES;
	}
}
