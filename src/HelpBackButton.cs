using UnityEngine;

public class HelpBackButton : MonoBehaviour {

	/// <summary>
	/// Empty handler; clicking does nothing.
	/// </summary>
	void OnClick () {	
	}
}
