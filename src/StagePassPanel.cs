using UnityEngine;

/// <summary>
/// Victory view panel: the stars won come in one after another, each with a scale-in effect.
/// </summary>
public class StagePassPanel : MonoBehaviour
{
	static StagePassPanel _instance;
	
	public UISprite[] stars;
	
	int _starCount;
	int _starIndex;
	
	void Start()
	{
		_instance = this;
	}
	
	public static StagePassPanel GetInstance()
	{
		return _instance;
	}
	
	/// <summary>
	/// Hides the stars and starts the effect on the first one; StageStarScaleFinish goes on.
	/// </summary>
	public void ShowStars(int count)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].alpha = 0.0f;
		}
		
		_starCount = count;
		_starIndex = 0;
		
		if (_starIndex < _starCount)
		{
			StartStarEffect(_starIndex);
		}
	}
	
	/// <summary>
	/// Called by StarScaleInEffect when the current star has scaled in.
	/// </summary>
	public void StageStarScaleFinish()
	{
		if (_starIndex >= _starCount)
		{
			return;
		}
		
		stars[_starIndex].alpha = 1.0f;
		_starIndex++;
		
		if (_starIndex < _starCount)
		{
			StartStarEffect(_starIndex);
		}
	}
	
	void StartStarEffect(int index)
	{
		Transform star = stars[index].transform;
		
		GameObject obj = (GameObject)Instantiate(GameEngine.GetInstance().starScaleInPrefab);
		obj.transform.parent = star.parent;
		obj.transform.localPosition = new Vector3(star.localPosition.x, star.localPosition.y, star.localPosition.z - 0.1f);
		obj.transform.localScale = star.localScale;
		
		StarScaleInEffect effect = obj.GetComponent(typeof(StarScaleInEffect)) as StarScaleInEffect;
		effect.TargetScale = star.localScale;
	}
}
