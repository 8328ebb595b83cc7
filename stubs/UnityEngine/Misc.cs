// Stand-in for the rest of Unity that the scripts call: prefs, log, application, resources, audio and
// rendering; Unity itself can't run here, so nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	// Kept in the file that PLAYERPREFS_FILE names: Save writes it, the first use reads it.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs;

		static string file
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "playerprefs.txt"); }
		}

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, object>();
					foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
					{
						string[] p = line.Split('\t');
						prefs[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
					}
				}
				return prefs;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key)
		{
			return Get(key, 0);
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return Get(key, defaultValue);
		}

		public static string GetString(string key)
		{
			return Get(key, "");
		}

		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Prefs[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Prefs.Remove(key);
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Prefs)
				lines.Add(pair.Key + "\t" + (pair.Value is int ? "i" : pair.Value is float ? "f" : "s") + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			File.WriteAllLines(file, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static bool hasQuit;

		public static void Quit()
		{
			hasQuit = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Open URL: " + url);
		}

		public static void LoadLevel(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
		}
	}

	// The host adds the prefabs that Load hands out.
	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			assets.TryGetValue(path, out asset);
			return asset;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		float level = 1.0f;

		public float volume
		{
			get { return level; }
			set { level = Math.Clamp(value, 0, 1); }
		}

		public void PlayOneShot(AudioClip clip)
		{
			Debug.Log("Sound: " + clip.name);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1.0f;
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class Animator : Behaviour
	{
	}

	public class CanvasRenderer
	{
		public float alpha = 1.0f;

		public void SetAlpha(float alpha)
		{
			this.alpha = alpha;
		}
	}

	public class CanvasGroup : Component
	{
		float level = 1.0f;

		public float alpha
		{
			get { return level; }
			set { level = Math.Clamp(value, 0, 1); }
		}
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// No scenes exist here: loading one only says which.
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Debug.Log("Load scene: " + sceneName);
		}
	}
}
