// Stand-in for the score server (ParseConnection). There is no server here: sending the local
// scores up and fetching the player's scores down both do nothing; the scores stay in PlayerPrefs.
public class ParseConnection
{
	static ParseConnection _instance;

	ParseConnection() { }

	public static ParseConnection GetInstance()
	{
		if (_instance == null)
			_instance = new ParseConnection();
		return _instance;
	}

	public void UpdateLocalScoreToServer() { }

	public void UpdateMyScoresToLocal() { }
}
