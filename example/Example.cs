// The engine's part of a run: the frame loop, a player's input and what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
	public const float FrameTime = 1F / 60;

	/// <summary>
	/// Starts the game anew at its Splash scene; a data path, when given, holds what it stores.
	/// </summary>
	public static void Start(string dataPath)
	{
		Engine.Reset();
		if (dataPath != null)
			Application.persistentDataPath = dataPath;
		Scenes.Register();
		SceneManager.LoadSceneAsync("Splash");
		Engine.Frame(FrameTime);
	}

	/// <summary>
	/// Plays one command: wait SECONDS, tap NAME, cube, miss or screen.
	/// </summary>
	public static void Run(string command)
	{
		string[] words = command.Trim().Split(' ', 2);
		switch (words[0])
		{
			case "wait":
				for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); frames > 0; frames--)
					Engine.Frame(FrameTime);
				break;
			case "tap":
				Button button = Shown().Where(t => t.name == words[1]).Select(t => t.GetComponent<Button>()).FirstOrDefault(b => b != null);
				if (button == null)
					Console.WriteLine("There is no button " + words[1] + " on the screen.");
				else
					button.onClick.Invoke();
				break;
			case "cube":
			case "miss":
				if (GameManager.Instance == null)
					Console.WriteLine("There is no round.");
				else
					GameManager.Instance.CubeReachedPortal(words[0] == "cube");
				break;
			case "screen":
				foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
					Print(root, 0);
				break;
			default:
				Console.WriteLine("Commands: wait SECONDS, tap NAME, cube, miss, screen");
				break;
		}
	}

	/// <summary>
	/// The objects a player sees: active, and not scaled to nothing.
	/// </summary>
	private static IEnumerable<Transform> Shown()
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => Visible(t));
	}

	private static bool Visible(Transform t)
	{
		return t == null || (Shows(t) && Visible(t.parent));
	}

	/// <summary>
	/// The object itself is active and not scaled to nothing; its parents are not asked.
	/// </summary>
	private static bool Shows(Transform t)
	{
		return t.gameObject.activeSelf && t.localScale.x != 0;
	}

	private static void Print(Transform t, int depth)
	{
		if (!Shows(t))
			return;

		List<string> parts = new List<string>();
		Camera camera = t.GetComponent<Camera>();
		Image image = t.GetComponent<Image>();
		Text text = t.GetComponent<Text>();
		Toggle toggle = t.GetComponent<Toggle>();
		if (camera != null)
			parts.Add("background " + camera.backgroundColor);
		if (text != null)
			parts.Add("\"" + text.text.Replace("\n", " ") + "\"" + (text.color.ToString() == Color.white.ToString() ? "" : " " + text.color));
		if (image != null && image.sprite != null)
			parts.Add("[" + image.sprite.name + "]");
		if (image != null && image.type == Image.Type.Filled)
			parts.Add("fill " + Number(image.fillAmount, "0.00"));
		if (image != null && image.color.a == 0)
			parts.Add("transparent");
		if (toggle != null)
			parts.Add(toggle.isOn ? "on" : "off");
		if (((RectTransform)t).sizeDelta.y != 0)
			parts.Add("height " + Number(((RectTransform)t).sizeDelta.y, "0"));
		string x = Number(t.localPosition.x, "0");
		string scale = Number(t.localScale.x, "0.00");
		string turned = Number(t.localEulerAngles.z % 360, "0");
		if (x != "0")
			parts.Add("x " + x);
		if (scale != "1.00")
			parts.Add("scale " + scale);
		if (turned != "0")
			parts.Add("turned " + turned + "°");
		if (parts.Count > 0 || t.GetComponent<Button>() != null)
			Console.WriteLine(new string(' ', depth * 2) + t.name + " " + string.Join(", ", parts));

		for (int i = 0; i < t.childCount; i++)
			Print(t.GetChild(i), depth + 1);
	}

	private static string Number(float value, string format)
	{
		string text = value.ToString(format, CultureInfo.InvariantCulture);
		return text.Trim('-', '0', '.') == "" ? text.TrimStart('-') : text;
	}
}
