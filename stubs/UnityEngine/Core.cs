// Stand-in for the Unity engine (UnityEngine): values, time, logging, the device, resources and
// assets, as far as the game's scripts use them. Art and sounds are blank placeholders; the
// device prints what it would show or play.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1F)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }

		public static Color Lerp(Color from, Color to, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return Math.Min(Math.Max(value, min), max);
		}
	}

	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

		/// <summary>
		/// Ints: the top is left out.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max > min ? _random.Next(min, max) : min;
		}

		public static float Range(float min, float max)
		{
			return min + (float)_random.NextDouble() * (max - min);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		IPhonePlayer,
		Android,
	}

	public static class Application
	{
		private static string _persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameData");

		/// <summary>
		/// The build's target.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		/// <summary>
		/// A folder that lasts between runs; tests point it at one of their own.
		/// </summary>
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(_persistentDataPath).FullName; }
			set { _persistentDataPath = value; }
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("[Device] opens " + url);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// The device's speaker: prints the clip it plays.
	/// </summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1F;
		public float pitch = 1F;

		public void PlayDelayed(float delay)
		{
			Console.WriteLine("[Speaker] " + clip.name);
		}
	}

	public class Camera : MonoBehaviour
	{
		public Color backgroundColor;

		public static Camera main
		{
			get { return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Text assets are the files of that name in Resources/ beside the program; a sprite is a
		/// blank placeholder.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(Sprite))
				return new Sprite { name = path };
			string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
