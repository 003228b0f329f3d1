using UnityEngine;

public class ContinueGameButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Empty handler; clicking does nothing.
	/// </summary>
	void OnClick(){
	}
}
