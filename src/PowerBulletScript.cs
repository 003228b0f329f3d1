/*
 * Animates a bullet that pulses in scale, rises for a fixed number of frames, then eases toward a
 * target position, and finally turns a grid cube into a power cube before destroying itself. The
 * setters have to be called before the frames that use them: SetTarget before the fly phase, and
 * SetTargetCube or SetTargetPos and SetPowerType before the final frame. If no cube object was
 * given, the final frame looks the cube up through GameEngine at the stored grid coordinates.
 */
using UnityEngine;

public class PowerBulletScript : MonoBehaviour {
	private const int MAX_SCALE = 120;
	private const int MIN_SCALE = 80;
	private const float FLOAT_SPEED = 2.0f;
	private const float FLY_FACTOR = 0.22f;
	private const int FLOAT_FRAME = 40;
	private const int FLY_FRAME = 20;
	
	private int _scaleSpeed;
	private int _scale;
	
	private int _frameIndex;
	private Vector3 _targetPos;
	private GameObject _targetCube;
	private int _powerType;
	private int _targetX;
	private int _targetY;
	
	
	// Use this for initialization
	void Start () {
		_scale = MAX_SCALE;
		_scaleSpeed = -1;
	}
	
	// Update is called once per frame
	void Update () {
		// scale
		_scale += _scaleSpeed;
		// Scale bounces between MIN_SCALE and MAX_SCALE by one unit per frame. Starting at 120 it
		// shrinks, dips to 79 on the 41st frame, is clamped back to 80 and turns around.
		if(_scale < MIN_SCALE){
			_scale = MIN_SCALE;
			_scaleSpeed = 1;
		}
		if(_scale > MAX_SCALE){
			_scale = MAX_SCALE;
			_scaleSpeed = -1;
		}
		transform.localScale = new Vector3(_scale, _scale, 1);
		
		// float up
		if(_frameIndex <= FLOAT_FRAME){
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + FLOAT_SPEED, transform.localPosition.z);
		}
		// fly to target
		else if(_frameIndex <= (FLOAT_FRAME + FLY_FRAME)){
			Vector3 step = _targetPos - transform.localPosition;
			step *= FLY_FACTOR;
			transform.localPosition += step;
		}
		// change target
		else {
			Debug.Log("PowerBulletScript  change to power cube =========");
			// A cube set directly takes priority over the grid coordinates. If neither gives a
			// cube, no cube changes, but the bullet is still destroyed.
			if(_targetCube != null){
				Debug.Log("PowerBulletScript  _targetCube != null");
				GameCube cube = (GameCube)_targetCube.GetComponent(typeof(GameCube));
				cube.ChangeToPowerCube(_powerType);
			} else {
				_targetCube = GameEngine.GetInstance().GetCubeByPos(_targetX, _targetY);
				if(_targetCube != null){
					GameCube cube = (GameCube)_targetCube.GetComponent(typeof(GameCube));
					cube.ChangeToPowerCube(_powerType);
				}
			}
			
			// remove bullet
			Destroy(gameObject);
		}
		
		// Destroy takes effect at the end of the frame, so the change-target branch runs only
		// once.
		_frameIndex ++;
	}
	
	public void SetTargetCube(GameObject cube){
		_targetCube = cube;
	}
	
	public void SetTargetPos(int x, int y){
		_targetX = x;
		_targetY = y;
	}
	
	/// <summary>
	/// The target is compared with localPosition, so it must be given in the parent's local space.
	/// </summary>
	public void SetTarget(Vector3 target){
		_targetPos = target;
	}
	
	public void SetPowerType(int powerType){
		_powerType = powerType;
	}
}
