using UnityEngine;

public class HelpBackButton : MonoBehaviour {

	/// <summary>
	/// Goes back to the main menu.
	/// </summary>
	void OnClick () {	
		UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_MAIN_MENU);
	}
}
