// Stand-in for the rest of the UnityEngine namespace the project calls: Time, Debug, Application,
// Screen, QualitySettings, PlayerPrefs, Security, Resources, WWW, Camera, AudioSource, GUI and the
// value types. Plain: no renderer, no audio device, no browser; what those would receive is written
// to the output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public enum RuntimePlatform { WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, WebGLPlayer }

	public enum SystemLanguage { English, Russian }

	public static class Time {
		public static float time;
		public static float deltaTime;
	}

	public static class Debug {
		public static void Log(object message) { Player.Write(message + ""); }
		public static void LogException(Exception e) { Player.Write("Exception: " + e); }
	}

	public static class Application {
		public static RuntimePlatform platform { get { return Player.platform; } }
		public static bool isWebPlayer { get { return platform == RuntimePlatform.WindowsWebPlayer; } }
		public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor; } }
		public static SystemLanguage systemLanguage { get { return Player.language; } }

		public static void LoadLevel(int index) { Player.LoadLevel(index); }
		public static void LoadLevel(string name) { Player.LoadLevel(name); }

		public static void Quit() {
			Player.Write("Application.Quit");
			Player.quit = true;
		}

		public static void OpenURL(string url) { Player.Write("OpenURL " + url); }
		public static void ExternalCall(string functionName, params object[] args) {
			Player.Write("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
			Player.page(functionName, args);
		}
		public static void ExternalEval(string script) { Player.Write("ExternalEval " + script); }
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
		public static bool fullScreen;
		public static Resolution[] resolutions = { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };

		public static void SetResolution(int w, int h, bool full) {
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public static class QualitySettings {
		public static string[] names = { "Low", "Medium", "High" };
		internal static int level = 1;

		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
	}

	/// <summary>Kept in the file that Player.prefsFile names, one "key=value" a line.</summary>
	public static class PlayerPrefs {
		internal static Dictionary<string, string> prefs;

		static Dictionary<string, string> all {
			get {
				if (prefs == null) prefs = File.Exists(Player.prefsFile) ? File.ReadAllLines(Player.prefsFile).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return all.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
		public static void SetInt(string key, int value) { all[key] = value.ToString(); }
		public static string GetString(string key, string defaultValue = "") { return all.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { all[key] = value; }
		public static void Save() { File.WriteAllLines(Player.prefsFile, all.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Security {
		public static bool PrefetchSocketPolicy(string ip, int atPort, int timeout) { return true; }
	}

	public class TextAsset : Object {
		public string text;
	}

	/// <summary>Art is missing: a blank placeholder named after what was asked for.</summary>
	public class Sprite : Object {}

	public class Texture2D : Object {}

	public static class Resources {
		/// <summary>A prefab template, else a text file under Resources beside the program, else null.</summary>
		public static Object Load(string path) {
			return (Object)Player.prefab(path) ?? Load<TextAsset>(path);
		}

		public static T Load<T>(string path) where T : Object {
			if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(Texture2D)) {
				T art = (T)Activator.CreateInstance(typeof(T));
				art.name = path;
				return art;
			}
			if (typeof(T) == typeof(TextAsset)) {
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
			}
			return Player.prefab(path) as T;
		}
	}

	/// <summary>A real HTTP GET on a background task; hosts in Player.hosts go to their address here.</summary>
	public class WWW {
		static HttpClient client = new HttpClient();
		Task<byte[]> task;
		string url;

		public WWW(string url) {
			this.url = url;
			Uri uri = new Uri(url);
			string target = Player.hosts.TryGetValue(uri.Host, out string address) ? address + uri.PathAndQuery : url;
			task = Task.Run(() => client.GetByteArrayAsync(target));
		}

		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>Empty when the request failed, as in Unity.</summary>
		public string text { get { return task.IsCompletedSuccessfully ? System.Text.Encoding.UTF8.GetString(task.Result) : ""; } }
		/// <summary>Named after the URL once downloaded; null when the request failed.</summary>
		public Texture2D texture { get { return task.IsCompletedSuccessfully ? new Texture2D { name = url } : null; } }
	}

	public class Camera : Behaviour {
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	/// <summary>No audio device: what it would play is written to the output.</summary>
	public class AudioSource : Behaviour {
		public void Play() { Player.Write("AudioSource.Play"); }
	}

	public enum TextAnchor { UpperLeft }

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI {
		public static void Label(Rect position, string text, GUIStyle style) { Player.labels.Add(text); }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Vector2 {
		public float x, y;

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) { return Vector3.MoveTowards(current, target, maxDistanceDelta); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = new Vector3(target.x - current.x, target.y - current.y, target.z - current.z);
			float length = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			if (length <= maxDistanceDelta || length == 0) return target;
			float k = maxDistanceDelta / length;
			return new Vector3(current.x + d.x * k, current.y + d.y * k, current.z + d.z * k);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color Lerp(Color a, Color b, float t) {
			t = Math.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public static class Mathf {
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	}
}
