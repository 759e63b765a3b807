using UnityEngine;

/// <summary>
/// Keeps the managers across scene loads and configures the app once every manager is enabled.
/// </summary>
public class ApplicationManager : MonoBehaviour
{
	public enum Platform
	{
		iOS,
		Android,
		Other
	}

	public delegate void ApplicationConfigured();
	public static event ApplicationConfigured onApplicationConfigured;

	public static Platform RuntimePlatform
	{
		get
		{
			switch (Application.platform)
			{
				case UnityEngine.RuntimePlatform.IPhonePlayer: return Platform.iOS;
				case UnityEngine.RuntimePlatform.Android:      return Platform.Android;
				default:                                       return Platform.Other;
			}
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		// Start comes after every OnEnable, so all listeners have subscribed by now.
		AppConfigurator.Configure();

		if (onApplicationConfigured != null)
			onApplicationConfigured();
	}
}
