/*
 * Loads the key and value pairs of the AppConfig XML resource into one shared instance. Until
 * Configure first runs, Instance is null and IsInitialized is false. Values stay as strings and
 * are converted only when GetGameDataSimple reads them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// The app's configuration, read from the AppConfig resource.
/// </summary>
public class AppConfigurator
{
	private static AppConfigurator _instance = null;

	private Dictionary<string, string> _gameData = new Dictionary<string, string>();

	public static AppConfigurator Instance
	{
		get { return _instance; }
	}

	public static bool IsInitialized
	{
		get { return _instance != null; }
	}

	public static void Configure()
	{
		TextAsset configSource = Resources.Load("AppConfig", typeof(TextAsset)) as TextAsset;

		XmlDocument configDocument = new XmlDocument();
		configDocument.LoadXml(configSource.text);

		AppConfigurator configurator = new AppConfigurator();
		foreach (XmlNode entryNode in configDocument.GetElementsByTagName("entry"))
			configurator._gameData[entryNode.Attributes["key"].Value] = entryNode.Attributes["value"].Value;

		// The new instance is published only after every entry has been read, so a failing read
		// leaves the previous instance in place.
		_instance = configurator;
	}

	public T GetGameDataSimple<T>(string key)
	{
		// A missing key throws KeyNotFoundException. The invariant culture makes "0.5" read as a
		// half whatever the device locale is.
		return (T)Convert.ChangeType(_gameData[key], typeof(T), CultureInfo.InvariantCulture);
	}
}
