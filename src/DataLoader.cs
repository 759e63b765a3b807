/*
 * Keeps the player's stored values as string pairs in memory. Awake fills them from PlayerData.xml
 * when that file exists, and every set rewrites the whole file. Values are stored as their
 * ToString text and parsed back by the typed getters, so a bool round-trips as "True" or "False".
 * Other managers reach it through Instance: AudioManager for "Mute" and AdManager for
 * "AdsEnabled".
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The player's stored values, kept in PlayerData.xml under DataPath: read at start and written
/// whenever a value is set.
/// </summary>
public class DataLoader : SingletonBehavior<DataLoader>
{
	private Dictionary<string, string> _data = new Dictionary<string, string>();

	public static string DataPath
	{
		get { return Application.persistentDataPath; }
	}

	private static string DataFile
	{
		get { return DataPath + "/PlayerData.xml"; }
	}

	protected override void Awake()
	{
		// The base Awake runs first, before the file is read.
		base.Awake();

		// With no file, the dictionary stays empty and every getter returns the default it is
		// given.
		if (!File.Exists(DataFile))
			return;

		XmlDocument xmlData = new XmlDocument();
		xmlData.Load(DataFile);

		// Reads the same layout that Set writes: a root element named data with one element per
		// entry carrying key and value attributes.
		foreach (XmlNode entryNode in xmlData.SelectSingleNode("/data").ChildNodes)
			_data[entryNode.Attributes["key"].Value] = entryNode.Attributes["value"].Value;
	}

	public bool GetBool(string key, bool defaultValue)
	{
		string value;
		// bool.Parse ignores case, so "true" and "True" both read as true; any other stored text
		// throws rather than falling back to the default.
		return _data.TryGetValue(key, out value) ? bool.Parse(value) : defaultValue;
	}

	public void SetBool(string key, bool value)
	{
		Set(key, value.ToString());
	}

	public int GetInt(string key, int defaultValue)
	{
		string value;
		return _data.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
	}

	public void SetInt(string key, int value)
	{
		Set(key, value.ToString());
	}

	private void Set(string key, string value)
	{
		// Memory is updated before the file is written, so if Save throws, later reads still see
		// the new value.
		_data[key] = value;

		XmlDocument xmlData = new XmlDocument();
		XmlElement root = xmlData.CreateElement("data");
		xmlData.AppendChild(root);

		foreach (KeyValuePair<string, string> entry in _data)
		{
			XmlElement entryNode = xmlData.CreateElement("entry");
			entryNode.SetAttribute("key", entry.Key);
			entryNode.SetAttribute("value", entry.Value);
			root.AppendChild(entryNode);
		}

		xmlData.Save(DataFile);
	}
}
