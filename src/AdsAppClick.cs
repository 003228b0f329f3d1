/*
 * Opens an App Store page for whichever app id was given through SetAppID when the attached widget
 * is clicked; GlobalLeaderBoardPanel sets the id right after it instantiates each row.
 */
using UnityEngine;
//
//click on global leaderboard panel. goto app in appstore
// for cross developer ads purpose
//
public class AdsAppClick : MonoBehaviour {
	public const int APP_ID_POP_STONE = 1;
	public const int APP_ID_POP_STAR = 2;
	public const int APP_ID_GALACTIC_GEM = 3;
	public const int APP_ID_SUPER_JEWEL_QUEST = 4;
	public const int APP_ID_JEWELSQUEST = 5;
	public const int APP_ID_HEX_MAZE = 6;
	
	/// <summary>
	/// Starts at 0, which matches no case, so a click before SetAppID is called does nothing.
	/// </summary>
	private int appid;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetAppID(int id){
		appid = id;
	}
	
	/// <summary>
	/// Each case passes one fixed itms-apps link to Application.OpenURL; an id outside 1 to 6 falls
	/// through the switch with no action.
	/// </summary>
	void OnClick(){
		switch(appid){
			case APP_ID_POP_STONE:
				Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=601229245");
				break;
			case APP_ID_POP_STAR:
				Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=627935167");
				break;
			case APP_ID_GALACTIC_GEM:
				Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=639101756");
				break;
			case APP_ID_SUPER_JEWEL_QUEST:
				Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=616727645");
				break;
			case APP_ID_JEWELSQUEST:
				Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=622336282");
				break;
			case APP_ID_HEX_MAZE:
				Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=645553475");
				break;
		}
	}
}
