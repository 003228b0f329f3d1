using UnityEngine;
//
//levels interface play button
//use this class to judge show message window first or play directly
//
public class ContinuePlayButton : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	/// <summary>
	/// Stage 1 is free to play and skips the corn check.
	/// </summary>
	void OnClick(){
		if( UserManager.GetInstance().Stage == 1 ){
			UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_GAME);
			return;
		}
		// With too few corns nothing is charged and a message is shown instead of starting.
		if(UserManager.GetInstance().Corns < UserManager.GetInstance().CONTINUE_COST_CORNS){
			MessageWindow.GetInstance().ShowMessage(string.Empty,"Not enough gold corns, get more now?",
				MessageWindow.MESSAGE_WINDOW_BUY_CORNS_CONFIRM);
			return;
		}
		// Shows the view before charging; both happen together in the same click.
		UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_GAME);
		MusicManager.GetInstance().PlaySE(MusicManager.SE_HAMMER,100,2);
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().CONTINUE_COST_CORNS);	
	}
}
