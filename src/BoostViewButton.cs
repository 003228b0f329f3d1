using UnityEngine;
//
//before each level youcan choose one boost
//this class for the view main page boost view button
//
public class BoostViewButton : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	/// <summary>
	/// Opens view 6, the same view ChooseBoostButton opens.
	/// </summary>
	void OnClick(){
		UIManager.GetInstance().ShowView(6);
	}
}
