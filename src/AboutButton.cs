using UnityEngine;
//
//goto about me panel
//
public class AboutButton : MonoBehaviour {
	/// <summary>
	/// Unused by OnClick.
	/// </summary>
	private static int _score = 1000;
	
	/// <summary>
	/// Opens view 4.
	/// </summary>
	void OnClick () {
		UIManager.GetInstance().ShowView(4);
	}
}
