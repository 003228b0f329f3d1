using UnityEngine;

/// <summary>
/// Main menu panel with the player's name and the input to change it.
/// </summary>
public class MyInfoPanel : MonoBehaviour
{
	static MyInfoPanel _instance;
	
	public UILabel nameLabel;
	public UIInput nameInput;
	
	void Start()
	{
		_instance = this;
		nameLabel.text = UserManager.GetInstance().GetUserName();
	}
	
	public static MyInfoPanel GetInstance()
	{
		return _instance;
	}
	
	public void StartInputNickName()
	{
		nameInput.text = UserManager.GetInstance().GetUserName();
		nameInput.selected = true;
	}
	
	public void FinishInputNickName()
	{
		nameInput.selected = false;
		UserManager.GetInstance().SetUserName(nameInput.text);
		nameLabel.text = UserManager.GetInstance().GetUserName();
	}
}
