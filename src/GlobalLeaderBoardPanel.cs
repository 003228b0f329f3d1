/*
 * Rebuilds a grid of promotional rows each time ConstructLeaderBoard runs, which the global scores
 * button calls before showing the view. Start registers the component as the shared instance and
 * finds the grid child, so ConstructLeaderBoard needs Start to have run first. The method empties
 * the grid and adds one placeholder row that shows only a loading text. It then appends six rows
 * that link to the store, each with its AdsAppClick component given a matching app id. Finally it
 * repositions the grid once all rows are parented.
 */
using UnityEngine;
//
//the global leaderboard panel
//
public class GlobalLeaderBoardPanel : MonoBehaviour {
	
	/// <summary>
	/// Set in Start without a check, so the panel that started last is the one returned; before any
	/// has started, GetInstance returns null.
	/// </summary>
	private static GlobalLeaderBoardPanel _instance;
	public GameObject itemPrefab;
	/// <summary>
	/// Every row, including the loading placeholder, is built from this prefab, so it must have
	/// children named Name-Label, Price-Label, App-Icon and App-bookmark, plus an AdsAppClick
	/// component for the SetAppID calls.
	/// </summary>
	public GameObject adsItemPrefab;

	private UIGrid grid;
	
	void Start () {
		_instance = this;
		grid = transform.FindChild("grid").GetComponent(typeof(UIGrid)) as UIGrid;	
	}
	
	void Update () {	
	}
	
	public static GlobalLeaderBoardPanel GetInstance(){
		return _instance;	
	}
	
	public void ConstructLeaderBoard(){
		// The count is read once before the loop, so the bound stays fixed while the children are
		// queued for destruction.
		int count = grid.transform.childCount;
		for(int i = 0; i < count ; i++)
    		GameObject.Destroy( grid.transform.GetChild(i).gameObject );

		// Destroy only takes effect at the end of the frame, so the old rows are detached now to
		// keep them out of the grid's layout when the new rows are added and repositioned.
		grid.transform.DetachChildren();
		
		grid.Reposition();
		
		// This first row is a placeholder: its price, icon and bookmark are set to alpha 0, and
		// only the name label shows the loading text, wrapping over at most two lines. It gets no
		// app id, so a click on it opens nothing.
		GameObject item = Instantiate( adsItemPrefab ) as GameObject;
		
		UILabel nameLabel = item.transform.FindChild("Name-Label").GetComponent(typeof(UILabel)) as UILabel;
		UILabel priceLabel = item.transform.FindChild("Price-Label").GetComponent(typeof(UILabel)) as UILabel;
		UISprite iconSprite = item.transform.FindChild("App-Icon").GetComponent(typeof(UISprite)) as UISprite;
		UISprite bookmarkSprite = item.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite)) as UISprite;
		
		// The parent is set before scale and position are reset, so the local values apply inside
		// the grid; the row sits at scale 1 at the grid origin until Reposition lays it out.
		item.transform.parent = grid.transform;
		item.transform.localScale = new Vector3(1,1,1);
		item.transform.localPosition = new Vector3(0,0,0);
		
		nameLabel.text = "LOADING... LEADBOARD...";
		nameLabel.maxLineCount = 2;
		priceLabel.alpha = 0;
		iconSprite.alpha = 0;
		bookmarkSprite.alpha = 0;
		
		// Each remaining row follows the same steps: instantiate, look up the four children,
		// parent to the grid, then set the text and sprite names and pass the store id to the
		// click handler.
		item = Instantiate( adsItemPrefab ) as GameObject;
		
		nameLabel = item.transform.FindChild("Name-Label").GetComponent(typeof(UILabel)) as UILabel;
		priceLabel = item.transform.FindChild("Price-Label").GetComponent(typeof(UILabel)) as UILabel;
		iconSprite = item.transform.FindChild("App-Icon").GetComponent(typeof(UISprite)) as UISprite;
		bookmarkSprite = item.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite)) as UISprite;
		
		item.transform.parent = grid.transform;
		item.transform.localScale = new Vector3(1,1,1);
		item.transform.localPosition = new Vector3(0,0,0);
		
		nameLabel.text = "Hex Maze";
		priceLabel.text = "[FREE]";
		iconSprite.spriteName = "hex maze";
		bookmarkSprite.spriteName = "new arrival";
		
		AdsAppClick appClick = ( item.GetComponent(typeof(AdsAppClick)) as AdsAppClick );
		appClick.SetAppID(AdsAppClick.APP_ID_HEX_MAZE);
		
		item = Instantiate( adsItemPrefab ) as GameObject;
		
		nameLabel = item.transform.FindChild("Name-Label").GetComponent(typeof(UILabel)) as UILabel;
		priceLabel = item.transform.FindChild("Price-Label").GetComponent(typeof(UILabel)) as UILabel;
		iconSprite = item.transform.FindChild("App-Icon").GetComponent(typeof(UISprite)) as UISprite;
		bookmarkSprite = item.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite)) as UISprite;
		
		item.transform.parent = grid.transform;
		item.transform.localScale = new Vector3(1,1,1);
		item.transform.localPosition = new Vector3(0,0,0);
		
		nameLabel.text = "Pop Stone";
		priceLabel.text = "[FREE]";
		iconSprite.spriteName = "pop stone";
		bookmarkSprite.spriteName = "free";
		
		appClick = ( item.GetComponent(typeof(AdsAppClick)) as AdsAppClick );
		appClick.SetAppID(AdsAppClick.APP_ID_POP_STONE);
		
		item = Instantiate( adsItemPrefab ) as GameObject;
		
		nameLabel = item.transform.FindChild("Name-Label").GetComponent(typeof(UILabel)) as UILabel;
		priceLabel = item.transform.FindChild("Price-Label").GetComponent(typeof(UILabel)) as UILabel;
		iconSprite = item.transform.FindChild("App-Icon").GetComponent(typeof(UISprite)) as UISprite;
		bookmarkSprite = item.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite)) as UISprite;
		
		item.transform.parent = grid.transform;
		item.transform.localScale = new Vector3(1,1,1);
		item.transform.localPosition = new Vector3(0,0,0);
		
		nameLabel.text = "Pop Star HD FULL";
		priceLabel.text = "[$0.99]";
		iconSprite.spriteName = "pop star";
		bookmarkSprite.spriteName = "hot";
		
		appClick = ( item.GetComponent(typeof(AdsAppClick)) as AdsAppClick );
		appClick.SetAppID(AdsAppClick.APP_ID_POP_STAR);
		
		item = Instantiate( adsItemPrefab ) as GameObject;
		
		nameLabel = item.transform.FindChild("Name-Label").GetComponent(typeof(UILabel)) as UILabel;
		priceLabel = item.transform.FindChild("Price-Label").GetComponent(typeof(UILabel)) as UILabel;
		iconSprite = item.transform.FindChild("App-Icon").GetComponent(typeof(UISprite)) as UISprite;
		bookmarkSprite = item.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite)) as UISprite;
		
		item.transform.parent = grid.transform;
		item.transform.localScale = new Vector3(1,1,1);
		item.transform.localPosition = new Vector3(0,0,0);
		
		nameLabel.text = "Galactic Gem";
		priceLabel.text = "[FREE]";
		iconSprite.spriteName = "galactic gem";
		bookmarkSprite.spriteName = "new arrival";
		
		appClick = ( item.GetComponent(typeof(AdsAppClick)) as AdsAppClick );
		appClick.SetAppID(AdsAppClick.APP_ID_GALACTIC_GEM);
		
		item = Instantiate( adsItemPrefab ) as GameObject;
		
		nameLabel = item.transform.FindChild("Name-Label").GetComponent(typeof(UILabel)) as UILabel;
		priceLabel = item.transform.FindChild("Price-Label").GetComponent(typeof(UILabel)) as UILabel;
		iconSprite = item.transform.FindChild("App-Icon").GetComponent(typeof(UISprite)) as UISprite;
		bookmarkSprite = item.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite)) as UISprite;
		
		item.transform.parent = grid.transform;
		item.transform.localScale = new Vector3(1,1,1);
		item.transform.localPosition = new Vector3(0,0,0);
		
		nameLabel.text = "Super Jewels Quest";
		priceLabel.text = "[FREE]";
		iconSprite.spriteName = "super jewels quest";
		bookmarkSprite.spriteName = "free";
		
		appClick = ( item.GetComponent(typeof(AdsAppClick)) as AdsAppClick );
		appClick.SetAppID(AdsAppClick.APP_ID_SUPER_JEWEL_QUEST);
		
		item = Instantiate( adsItemPrefab ) as GameObject;
		
		nameLabel = item.transform.FindChild("Name-Label").GetComponent(typeof(UILabel)) as UILabel;
		priceLabel = item.transform.FindChild("Price-Label").GetComponent(typeof(UILabel)) as UILabel;
		iconSprite = item.transform.FindChild("App-Icon").GetComponent(typeof(UISprite)) as UISprite;
		bookmarkSprite = item.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite)) as UISprite;
		
		item.transform.parent = grid.transform;
		item.transform.localScale = new Vector3(1,1,1);
		item.transform.localPosition = new Vector3(0,0,0);
		
		nameLabel.text = "JewelsQuest!";
		priceLabel.text = "[$0.99]";
		iconSprite.spriteName = "jewelsquest";
		bookmarkSprite.spriteName = "hot";
		
		appClick = ( item.GetComponent(typeof(AdsAppClick)) as AdsAppClick );
		appClick.SetAppID(AdsAppClick.APP_ID_JEWELSQUEST);
		
		// A single Reposition after all seven rows are parented lays them out together.
		grid.Reposition();
	}
}
