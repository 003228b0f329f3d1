using UnityEngine;

/// <summary>
/// Switches the views. A view is hidden by moving it off screen, not by deactivating it, so every
/// view keeps running. views is indexed by view id; index 0 and unused ids may stay empty.
/// </summary>
public class UIManager : MonoBehaviour
{
	/// <summary>
	/// View ids opened by the message window's OK button.
	/// </summary>
	public class VIEW_ID
	{
		public const int SHOP = 7;
		public const int HELP = 8;
	}
	
	static UIManager _instance;
	
	public GameObject[] views;
	public Camera uiCamera;
	
	int _currentView;
	
	void Start()
	{
		_instance = this;
		ShowView(UIConstants.VIEW_TYPE_MAIN_MENU);
	}
	
	public static UIManager GetInstance()
	{
		return _instance;
	}
	
	/// <summary>
	/// Moves the view to (0,0,0) and every other view to (10000,10000,0). Showing the game view
	/// starts the current stage.
	/// </summary>
	public void ShowView(int id)
	{
		if (views != null)
		{
			for (int i = 0; i < views.Length; i++)
			{
				if (views[i] == null)
				{
					continue;
				}
				
				if (i == id)
				{
					views[i].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				}
				else
				{
					views[i].transform.localPosition = new Vector3(10000.0f, 10000.0f, 0.0f);
				}
			}
		}
		
		_currentView = id;
		
		if (id == UIConstants.VIEW_TYPE_GAME)
		{
			GameEngine.GetInstance().GameStart();
		}
	}
	
	public int CurrentView()
	{
		return _currentView;
	}
	
	public Camera GetCamera()
	{
		return uiCamera;
	}
}
