/*
 * Shows a hint sprite that slides over and over from a grid cell toward its neighbour. iTween
 * completion callbacks chain ScaleOutFinish and ScaleInFinish: a slow move to endPos, then a fast
 * move back to startPos. Show only resets the endpoints, position and alpha, so the next leg of
 * the loop uses the new path.
 */
using UnityEngine;

public class GameHint : MonoBehaviour {
	private static GameHint _instance;
	private UISprite _sprite;
	private Quaternion _origRotation;
	private Vector3 startPos;
	private Vector3 endPos;
	private float alphaStep = 0.004f;
	private float tweenTime = 1.2f;
	
	// Use this for initialization
	void Start () {
		_instance = this;
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		_origRotation = transform.localRotation;
		_sprite.alpha = 0f;
		// Both endpoints start equal, so the first tween waits tweenTime without moving before the
		// callbacks begin.
		startPos = endPos = transform.localPosition;
		iTween.MoveTo(gameObject,iTween.Hash("position",endPos, "time", tweenTime, "islocal",true,"onComplete","ScaleOutFinish", "onCompleteTarget", gameObject));
	}
	
	public void ScaleOutFinish()
	{		
		// The return leg takes a tenth of tweenTime, so with 1.2 it lasts 0.12 seconds.
		iTween.MoveTo(gameObject,iTween.Hash("position",startPos, "time", tweenTime/10, "islocal",true, "onComplete", "ScaleInFinish", "onCompleteTarget", gameObject));
	}
	
	public void ScaleInFinish()
	{		
		iTween.MoveTo(gameObject,iTween.Hash("position",endPos, "time", tweenTime, "islocal",true, "onComplete", "ScaleOutFinish", "onCompleteTarget", gameObject));
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public static GameHint GetInstance()
	{
		return _instance;
	}
	
	public void Hide()
	{
		_sprite.alpha = 0f;
	}
	
	public void Show(int xCo, int yCo, int direction)
	{
		startPos = GameEngine.GetInstance().GetCubePosition(xCo, yCo);
		transform.localPosition = startPos;
		// A direction that matches no case keeps the previous endPos.
		switch(direction)
		{
		case GameEngine.HINT_DRECTION_DOWN:
			endPos = new Vector3(startPos.x, startPos.y - GameEngine.GetInstance().tileHeight, startPos.z);
			break;
		case GameEngine.HINT_DRECTION_UP:
			endPos = new Vector3(startPos.x, startPos.y + GameEngine.GetInstance().tileHeight, startPos.z);
			break;
		case GameEngine.HINT_DRECTION_RIGHT:
			endPos = new Vector3(startPos.x + GameEngine.GetInstance().tileWidth, startPos.y, startPos.z);
			break;
		case GameEngine.HINT_DRECTION_LEFT:
			endPos = new Vector3(startPos.x - GameEngine.GetInstance().tileWidth, startPos.y, startPos.z);
			break;
		}
		
		_sprite.alpha = 1f;
	}
}
