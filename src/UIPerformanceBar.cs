/*
 * Shows game-over progress toward the level goals as a fill bar with one dot per level. Setup
 * turns on a dot and a limit label for each configured level and leaves _totalGoalLimit at the
 * last level's total. PlayFillAnimation then tweens the fill from 0 toward CubeCount over that
 * total and fills each reached dot at its threshold. When the tween ends,
 * HoldForAchievementDismissed waits for any achievement popup to close, shows the achievement name
 * and hands control back to UIGame.PerformanceBarCompleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPerformanceBar : MonoBehaviour
{
	/// <summary>
	/// This is the time for a full bar; shorter fills take proportionally less, so a half-full bar
	/// runs for 1.5 s.
	/// </summary>
	private const float _kTotalFillBarAnimationTime = 3F;
	
	[SerializeField] private Image _fillBar;
	[SerializeField] private Text _achievementText;
	
	private int _totalGoalLimit;
	
	[SerializeField] private List<UIDot> _dotsList = new List<UIDot>();
	/// <summary>
	/// Each entry times its dot to start at threshold times 3 s after the fill begins.
	/// </summary>
	[SerializeField] private List<float> _dotsThresholds = new List<float>();
	[SerializeField] private List<Text> _limitTextsList = new List<Text>();
	
    public void Setup()
	{
		LevelConfigurator configurator = GameManager.Instance.Configurator;

		// Preset dots
		for (int i = 0; i < _dotsList.Count; ++i)
		{
			// All dots are hidden first so that only the configured levels' dots appear again.
			_dotsList[i].gameObject.SetActive(false);
			_dotsList[i].Setup(i);
		}

		for (int i = 0; i < configurator.LevelCount; ++i)
		{
			// This value is overwritten on each pass, so afterward it holds the last level's
			// total, which is the full-bar value. Both lists need at least LevelCount entries.
			_totalGoalLimit = configurator.GetTotalCubesToLevelGoal(i);
			
			_limitTextsList[i].text = _totalGoalLimit.ToString();
			
			_dotsList[i].gameObject.SetActive(true);
		}
	}
	
	public void PlayFillAnimation()
	{
		// For example, 30 cubes against a total of 60 gives 0.5, which runs over 1.5 s; the clamp
		// shows any count above the total as a full bar.
		float endvalue  = Mathf.Clamp(((float) GameManager.Instance.CubeCount / _totalGoalLimit), 0, 1);
		float animationTime = _kTotalFillBarAnimationTime * endvalue;
		float animationDelay = 0;
		
		Hashtable ht = new Hashtable();
		ht.Add("from", 0);
		ht.Add("to", endvalue);
		ht.Add("delay", animationDelay);
		ht.Add("time", animationTime);
		// iTween calls these two methods by name on this object.
		ht.Add("onupdate", "OnAnimationUpdate");
		ht.Add("oncomplete", "OnAnimationCompleted");
		
		// Animate dots
		for (int i = 0; i <= GameManager.Instance.CurrentLevel; ++i) 
		{	
			// Dots fill in order only while each level goal was met; the first missed goal stops
			// the rest.
			if (GameManager.Instance.CubeCount < GameManager.Instance.Configurator.GetTotalCubesToLevelGoal(i))
				break; // Don't do any anymation if we missed an achievement

			float threshold = _dotsThresholds[i];
			float dotAnimationDelay = animationDelay + (threshold * _kTotalFillBarAnimationTime);
			_dotsList[i].FillDot(i, dotAnimationDelay);

		}
		
		iTween.ValueTo(gameObject, ht);
	}

	public void Pause(bool pause)
	{
		if (pause)
		{
			iTween.Pause(gameObject);
			
			for(int i = 0; i < _dotsList.Count; ++i)
			{
				_dotsList[i].Pause(true);
			}
		}
		else
		{
			iTween.Resume(gameObject);
			
			for(int i = 0; i < _dotsList.Count; ++i)
			{
				_dotsList[i].Pause(false);
			}
		}
	}

	void OnAnimationCompleted()
	{
		StartCoroutine(HoldForAchievementDismissed());
	}
	
	void OnAnimationUpdate(float fillValue)
	{
		_fillBar.fillAmount = fillValue;
	}

	private IEnumerator HoldForAchievementDismissed()
	{
		yield return new WaitForSeconds(0.35F);
		
		while (UIGame.Instance.IsAchievementPopupVisible)
		{
			yield return new WaitForEndOfFrame();
		}

		// At level 0 the achievement text is left as it is. Otherwise, reaching the final level's
		// total names the current level's achievement, and anything less names the previous
		// level's.
		if (GameManager.Instance.CurrentLevel > 0)
		{
            if (GameManager.Instance.CubeCount >= GameManager.Instance.Configurator.GetTotalCubesToLevelGoal(GameManager.Instance.Configurator.LevelCount - 1))
            {
                _achievementText.text = GameManager.Instance.Configurator.GetAchievementName(GameManager.Instance.CurrentLevel).ToLower();
            }
            else
            {
                _achievementText.text = GameManager.Instance.Configurator.GetAchievementName(GameManager.Instance.CurrentLevel - 1).ToLower();
            }
        }

        Hashtable ht = new Hashtable();
		ht.Add("scale", Vector3.zero);
		ht.Add("time", 0.5f);
		ht.Add("easetype", iTween.EaseType.easeOutBounce);      
		iTween.ScaleFrom(_achievementText.gameObject, ht);
		
		// UIGame is told to finish only after any popup has been dismissed.
		UIGame.Instance.PerformanceBarCompleted();
	}
}
