using UnityEngine;
//
//instance game use gold corns to add time
//
public class TimePlusButton : MonoBehaviour
{

    // Use this for initialization

    void Start ()
    {
		
    }
	
    // Update is called once per frame

    void Update ()
    {

    }
    
    void OnClick ()
    {
        // Time can only be bought while a timed game is running.
        if( ! GameEngine.GetInstance().GameTimePlaying() ) {
            Debug.Log( "RefreshButton OnClick   but not playing" );
            return;
        }
        // Checks the balance first; with too few corns nothing is charged and a message is shown
        // instead.
        if( UserManager.GetInstance().Corns < UserManager.GetInstance().TIMEPLUS_COST_CORNS ) {
			MessageWindow.GetInstance().ShowMessage(string.Empty,"Not enough gold corns!!! get more???",
				MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return;
        }
        MusicManager.GetInstance().PlaySE( MusicManager.SE_BLING_TIMEBONUS,100,3 );
        // Adds 60 seconds before taking the corns; both happen together in the same click.
        GameEngine.GetInstance().AddTime( 60f );
        UserManager.GetInstance().UseCorns( UserManager.GetInstance().TIMEPLUS_COST_CORNS );
    }
}
