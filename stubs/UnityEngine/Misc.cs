// Stands in for the rest of the engine the scripts touch: Debug, PlayerPrefs, Resources, TextAsset, Camera, renderers, Material, Animator and screen types.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Write(Text(message));
		}

		public static void LogWarning(object message)
		{
			Engine.Write("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Engine.Write("Error: " + Text(message));
		}

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return s_values.TryGetValue(key, out value) && value is int number ? number : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			s_values[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return s_values.TryGetValue(key, out value) && value is string text ? text : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			s_values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return s_values.ContainsKey(key);
		}

		public static void Save()
		{
			// Nothing to write: preferences live in memory only.
		}
	}

	public static class Resources
	{
		/// <summary>
		/// A TextAsset read from &lt;dataPath&gt;/**/Resources/&lt;path&gt;.&lt;any extension&gt;, or null.
		/// </summary>
		public static Object Load(string path)
		{
			string root = Application.dataPath;
			if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
			{
				return null;
			}
			string[] folders = Directory.GetDirectories(root, "Resources", new EnumerationOptions { RecurseSubdirectories = true });
			Array.Sort(folders, StringComparer.Ordinal);
			foreach (string folder in folders)
			{
				string directory = Path.Combine(folder, Path.GetDirectoryName(path) ?? string.Empty);
				if (!Directory.Exists(directory))
				{
					continue;
				}
				string[] files = Directory.GetFiles(directory, Path.GetFileName(path) + ".*");
				if (files.Length > 0)
				{
					Array.Sort(files, StringComparer.Ordinal);
					TextAsset asset = new TextAsset(File.ReadAllText(files[0]));
					asset.name = Path.GetFileName(path);
					return asset;
				}
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// One world unit a pixel: x and y offset from the camera's position, z as given.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 origin = transform.position;
			return new Vector3(origin.x + position.x, origin.y + position.y, position.z);
		}
	}

	public class Renderer : Component
	{
		[SerializeField]
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Material(string name)
		{
			this.name = name;
		}

		public void SetColor(string propertyName, Color color)
		{
			m_Colors[propertyName] = color;
		}

		/// <summary>
		/// The colour last set under that name, or black.
		/// </summary>
		public Color GetColor(string propertyName)
		{
			Color color;
			return m_Colors.TryGetValue(propertyName, out color) ? color : new Color(0f, 0f, 0f, 0f);
		}
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			return m_Bools.TryGetValue(name, out value) && value;
		}
	}

	/// <summary>
	/// The scripts only fetch it; nothing is animated here.
	/// </summary>
	public class Animation : Behaviour
	{
	}

	/// <summary>
	/// Pixels; the host may change them.
	/// </summary>
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class GUI
	{
		/// <summary>
		/// Nothing is drawn, so a button is never clicked.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}
}
