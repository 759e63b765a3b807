/*
 * Sets the Image sprite for the runtime platform once at start; on platforms other than iOS and
 * Android, the sprite set in the editor stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlatformImage : MonoBehaviour
{
	[SerializeField] private Sprite _iOSSprite;
	[SerializeField] private Sprite _androidSprite;
	
	void Start()
	{
		switch (ApplicationManager.RuntimePlatform)
		{
			case ApplicationManager.Platform.iOS:
				
				this.GetComponent<Image>().sprite = _iOSSprite;
				
				break;				
			case ApplicationManager.Platform.Android:
				
				this.GetComponent<Image>().sprite = _androidSprite;
				
				break;
			
			default:
				break;
		}
	}
}
