/*
 * Lists leaderboard scores as rows in a grid and toggles a sibling loading panel. ClearScores
 * destroys the rows and shows the loader at scale 1, and ShowScores adds one row per score and
 * hides the loader by scaling it to zero. Start caches the grid, the loader and the instance, so
 * both methods need it to have run.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
//
//score panel
//
public class LeaderBoardPanel : MonoBehaviour {

	private static LeaderBoardPanel _instance;
	private UIGrid _grid;
	private UIPanel _loadingPanel;
	public GameObject ScoreItemPrefab;
	private UIDraggablePanel _dragPanel;
	// Use this for initialization
	void Start () {
		_instance = this;
		_grid = transform.FindChild("grid").GetComponent(typeof(UIGrid)) as UIGrid;
		_loadingPanel = transform.parent.FindChild("Loading-Panel").GetComponent(typeof(UIPanel)) as UIPanel;
		_dragPanel = transform.GetComponent(typeof(UIDraggablePanel)) as UIDraggablePanel;
	}
	
	void Update()
	{
	}
	
	public static LeaderBoardPanel GetInstance(){
		return _instance;	
	}
	
	public void ShowScores( IScore[] scores )
    {
		Debug.Log("ShowScores  enter   scores count=");
		GameObject item;
		UILabel idLabel;
		UILabel scoreLabel;

        // Each element is cast to Score, so the array must hold Score objects; an empty array adds
        // no rows but still hides the loader.
        foreach( Score score in scores ) {
				item = Instantiate( ScoreItemPrefab ) as GameObject;
				item.transform.parent = _grid.transform;
				item.transform.localScale = new Vector3(1,1,1);
			
			idLabel = item.transform.FindChild("ID-Label").GetComponent(typeof(UILabel)) as UILabel;
			scoreLabel = item.transform.FindChild("Score-Label").GetComponent(typeof(UILabel)) as UILabel;

			idLabel.text = score.userID;
			scoreLabel.text = score.formattedValue;
		}
		
		_grid.Reposition();
		
		// Scale zero hides the loader without deactivating it, so ClearScores can show it again by
		// restoring scale 1.
		_loadingPanel.transform.localScale = new Vector3(0,0,0);
    }
	
	public void ClearScores(){
		for (int i = 0, imax = _grid.transform.childCount; i < imax; ++i){
            GameObject go = _grid.transform.GetChild( i ).gameObject;
            Destroy(go);
        }
		
		_loadingPanel.transform.localScale = new Vector3(1,1,1);
	}
}
