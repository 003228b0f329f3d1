// Stand-in for the ad services: the interstitial service (PlayHavenManager) and the banner ad
// service (AdBannerManager). There are no ads here: an interstitial request prints one line and
// shows nothing; turning the banner off is only remembered.
using UnityEngine;

public class PlayHavenManager
{
	static PlayHavenManager _instance;

	PlayHavenManager() { }

	public static PlayHavenManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new PlayHavenManager();
			return _instance;
		}
	}

	public void ContentRequest(string placement, bool immediately) { Player.Say("[interstitial asked] " + placement); }
}

public class AdBannerManager
{
	static AdBannerManager _instance;

	AdBannerManager() { }

	public static AdBannerManager GetInstance()
	{
		if (_instance == null)
			_instance = new AdBannerManager();
		return _instance;
	}

	/// <summary>True once DisableAd was called: ads are off.</summary>
	public bool AdDisabled { get; private set; }

	public void DisableAd() { AdDisabled = true; }
}
