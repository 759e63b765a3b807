/*
 * Shows a popup with the icon and name of a difficulty level's achievement, growing it from zero
 * scale with iTween. It shrinks back to zero before it is deactivated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AchievementPopup : MonoBehaviour 
{
	private const string _kAchievementBaseText = " unlocked!\nTAP to CONTINUE" ;

	[SerializeField]
	private Image _icon;
	[SerializeField]
	private Text _text;

	public void Show(int difficultyLevel)
	{
		_icon.sprite = GameManager.Instance.Configurator.GetAchievementIcon(difficultyLevel);
		_text.text = GameManager.Instance.Configurator.GetAchievementName(difficultyLevel) + _kAchievementBaseText;
		
		transform.localScale = Vector3.zero;
		gameObject.SetActive(true);
		
		// Stopping running tweens first keeps a pending hide from finishing and deactivating the
		// popup that was just shown.
		iTween.Stop(gameObject);
		Hashtable ht = new Hashtable();
		ht.Add("time",0.25f);
		ht.Add("scale",Vector3.one);
		ht.Add("easetype",iTween.EaseType.easeOutBack);
		iTween.ScaleTo(gameObject,ht);
	}

	public void Hide()
	{
		iTween.Stop(gameObject);
		Hashtable ht = new Hashtable();
		ht.Add("time",0.25f);
		ht.Add("scale",Vector3.zero);
		ht.Add("easetype",iTween.EaseType.easeInBack);
		// iTween calls HideCompleted by name on this object when the shrink ends, so renaming that
		// method breaks deactivation.
		ht.Add("oncomplete","HideCompleted");
		iTween.ScaleTo(gameObject,ht);
	}
	void HideCompleted()
	{
		gameObject.SetActive(false);
	}

}
