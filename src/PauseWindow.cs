using UnityEngine;

/// <summary>
/// Opens the message window's pause window; its three buttons call Resume, Restart and BackToMenu.
/// </summary>
public class PauseWindow : MonoBehaviour
{
	static PauseWindow _instance;
	
	void Start()
	{
		_instance = this;
	}
	
	public static PauseWindow GetInstance()
	{
		return _instance;
	}
	
	public void Show()
	{
		MessageWindow.GetInstance().ShowPauseWindow();
	}
	
	public void Resume()
	{
		MessageWindow.GetInstance().ClosePauseWindow(0);
	}
	
	public void Restart()
	{
		MessageWindow.GetInstance().ClosePauseWindow(1);
	}
	
	public void BackToMenu()
	{
		MessageWindow.GetInstance().ClosePauseWindow(2);
	}
}
