/*
 * Handles presses on a background tile in Chui mode, using the tile's position divided by 80 as
 * grid coordinates, with y as the first one and x as the second. A first press moves the Chui
 * marker onto the tile, and a second press on the same tile spends corns and reports the cube
 * destroyed.
 */
using UnityEngine;

public class GameCubeBackground : MonoBehaviour {

	private int _xCo;
	private int _yCo;

	private UISprite _sprite;
	
	void Start () {
		this._sprite = this.GetComponent(typeof(UISprite)) as UISprite;
	}
	
	void Update () {
		this._xCo = (int) (this.transform.localPosition.y / 80f);
		this._yCo = (int) (this.transform.localPosition.x / 80f);
	}
	
	private void OnPress(bool press){
		// Recomputed here so a press uses the current position; for example, (160, 240) gives _xCo
		// 3 and _yCo 2.
		this._xCo = (int) (this.transform.localPosition.y / 80f);
		this._yCo = (int) (this.transform.localPosition.x / 80f);
		
		if(StageManager.GetInstance().BackgroundBlockWall(this._xCo, this._yCo)){
			return;
		}
		
		if(GameEngine.GetInstance().ChuiMode){
			if(press){
				if(GameEngine.GetInstance().ChuiX == this._xCo && GameEngine.GetInstance().ChuiY == this._yCo){
					//ぶっこわす！
					this.DestroyByChui();
					GameEngine.GetInstance().ChuiMode = false;
				}else{
					//つちのぱねるをうごかすだけ
					ChuiScript.GetInstance().transform.localPosition = new Vector3(this.transform.localPosition.x + 40f, this.transform.localPosition.y + 40f, -2f);
					// The marker sits 40 units, half a tile, right of and above the tile's origin;
					// storing these coordinates arms the next press on this tile.
					GameEngine.GetInstance().ChuiX = this._xCo;
					GameEngine.GetInstance().ChuiY = this._yCo;
				}
			}
			return;
		}
	}
	
	private void DestroyByChui(){
		// The corn cost is deducted before the destruction is reported.
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().CHUI_COST_CORNS);
		MusicManager.GetInstance().PlaySE(3, 100, 1);
		GameEngine.GetInstance().NotifyCubeDestroyed(this._xCo, this._yCo, this.gameObject, this._xCo, this._yCo, true);
	}
}
