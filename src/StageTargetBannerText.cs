/*
 * Rewrites the attached UILabel every frame with the goal of the current stage. The sentence
 * depends on StageManager's mode, and where it has one, the target score or diamond count is
 * filled in. When the stage's move limit is positive, GameEngine's limit string is added to the
 * end. For a mode with no case, the label keeps its previous text.
 */
using UnityEngine;

public class StageTargetBannerText : MonoBehaviour
{
	/// <summary>
	/// Set once in Start; Update reads it every frame, so the GameObject must carry a UILabel.
	/// </summary>
	UILabel _label;

	void Start () 
	{
		_label = GetComponent(typeof(UILabel)) as UILabel;
	}
	
	void Update () 
	{
		// Reading the singleton here creates it if no stage has loaded yet. It then reports the
		// default score mode with a target of 0, so the label reads "Get 0 score."
		switch(StageManager.GetInstance().StageMode)
		{
			case StageManager.STAGE_MODE_SCORE:
			{
				// The text is assigned fresh before the limit string is appended, so the suffix
				// does not pile up from frame to frame.
				_label.text = "Get " + StageManager.GetInstance().TargetScore + " score.";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;
			
			case StageManager.STAGE_MODE_MUD_CLEAR:
			{
				_label.text = "Break all the glasses";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;
			
			case StageManager.STAGE_MODE_GATHER:
			{
				// Gather modes name no counts; per-slot targets come from
				// StageManager.GetGatherTarget elsewhere.
				_label.text = "Collect jewels";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;
			
			case StageManager.STAGE_MODE_DIAMOND:
			{
				// The diamond target comes from StageData through GetStageParams when the stage
				// loads.
				_label.text = "Collect " + StageManager.GetInstance().TargetDiamondNum + " diamonds";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;
			
			case StageManager.STAGE_MODE_MUSHROOM:
			{
				_label.text = "Break all stones";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;

			case StageManager.STAGE_MODE_RESCUE:
			{
				_label.text = "Rescue trapped fruits";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;

			case StageManager.STAGE_MODE_MUD_MUSHROOM:
			{
				_label.text = "Break all stones and glasses";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;

			case StageManager.STAGE_MODE_GATHER_MUSHROOM:
			{
				_label.text = "Break all stones and gather jewels";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;
			
			case StageManager.STAGE_MODE_MUD_SCORE:
			{
				_label.text = "Break all glasses and get " + StageManager.GetInstance().TargetScore + " score.";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;

			case StageManager.STAGE_MODE_MUSHROOM_SCORE:
			{
				_label.text = "Break all stones and get " + StageManager.GetInstance().TargetScore + " score.";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;

			case StageManager.STAGE_MODE_MUD_GATHER:
			{
				_label.text = "Break all glasses and gather jewels";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;
			
			case StageManager.STAGE_MODE_SCORE_GATHER:
			{
				_label.text = "Collect jewels and get " + StageManager.GetInstance().TargetScore + " score.";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;
			
			case StageManager.STAGE_MODE_MUD_SCORE_GATHER:
			{
				_label.text = "Break all the glasses and gather jewels and get " + StageManager.GetInstance().TargetScore + " score.";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;
			
			case StageManager.STAGE_MODE_MUD_MUSHROOM_GATHER:
			{
				_label.text = "Break all the glasses and stones and gather jewels";
				if(StageManager.GetInstance().StageMoves > 0)
				{
					_label.text += GameEngine.GetInstance().GetStageLimitString();
				}
			}
			break;

			default:
			break;
		}
	}
}
