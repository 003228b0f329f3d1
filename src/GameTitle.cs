using UnityEngine;
//
//main page game title. we have two languages now
//
public class GameTitle : MonoBehaviour {
	
	private UISprite _sprite;
	
	/// <summary>
	/// The sprite is picked once in Start, so a language change later does not update the title.
	/// </summary>
	void Start () {
		_sprite = this.GetComponent(typeof(UISprite)) as UISprite;
		if(LangManager.GetInstance().IsChinese()){
			_sprite.spriteName = "Title";
		}
		else{
			_sprite.spriteName = "Title-en";
		}
	}
	
	void Update () {	
	}
}
