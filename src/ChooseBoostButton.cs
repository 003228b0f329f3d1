using UnityEngine;

//
//this class used in BoostWindow, it's a confirm button to go back to the main page
//and goto a level
//
public class ChooseBoostButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Shows view 6.
	/// </summary>
	void OnClick(){
		UIManager.GetInstance().ShowView(6);
	}
}
