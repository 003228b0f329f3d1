/// <summary>
/// Keeps the combo count; a swap that made no match ends the combo.
/// </summary>
public class ComboManager
{
	static ComboManager _instance;
	
	int _combo;
	
	private ComboManager()
	{
	}
	
	public static ComboManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ComboManager();
		}
		
		return _instance;
	}
	
	public void Wrong()
	{
		_combo = 0;
	}
}
