using UnityEngine;
//
//extends UIButton, used for main panel changename button
//
public class ChangeNickNameButton : MonoBehaviour {
	private UIImageButton _button;
	private UILabel _label;
	
	// Use this for initialization
	void Start () {
		_button = GetComponent(typeof(UIImageButton)) as UIImageButton;
		_label = transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	/// <summary>
	/// The label text itself holds the state: "OK" means editing is in progress, so a click
	/// finishes it, otherwise a click starts it.
	/// </summary>
	void OnClick(){
		if(_label.text.Equals("OK")){
			_label.text = "MODIFY";
			MyInfoPanel.GetInstance().FinishInputNickName();
		}
		else{
			_label.text = "OK";
			MyInfoPanel.GetInstance().StartInputNickName();
		}
	}
}
