// Part of the stand-in for the Unity engine: Application (levels, paths, URLs, quit), Resources, TextAsset,
// PlayerPrefs, Debug and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Application
	{
		static string sLoadedLevelName = "";
		static string sPendingLevel;
		internal static bool sQuitRequested;
		internal static List<string> sOpenedURLs = new List<string>();

		/// <summary>Ends the objects not kept by DontDestroyOnLoad; done at the end of the current frame,
		/// or at once outside a frame. A level holds only what the host creates.</summary>
		public static void LoadLevel(string name)
		{
			sPendingLevel = name;
			if (!Engine.sInFrame)
				CompleteLoad();
		}

		internal static void CompleteLoad()
		{
			if (sPendingLevel == null)
				return;
			string level = sPendingLevel;
			sPendingLevel = null;
			Engine.ClearScene();
			sLoadedLevelName = level;
			Time.sLevelLoadTime = Time.sTime;
			Debug.Log("Loaded level " + level);
		}

		public static string loadedLevelName { get { return sLoadedLevelName; } }
		public static bool isLoadingLevel { get { return sPendingLevel != null; } }
		public static bool isPlaying { get { return true; } }
		public static bool runInBackground { get; set; }

		/// <summary>The folder named by GAME_DATA_DIR, else a folder in the user's home; created.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gamedata");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); } }

		/// <summary>No browser here: the URL is recorded and logged.</summary>
		public static void OpenURL(string url)
		{
			sOpenedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			sQuitRequested = true;
			PlayerPrefs.Save();
			Debug.Log("Application.Quit");
		}
	}

	public class TextAsset : Object
	{
		internal string mText;

		public string text { get { return mText; } }
	}

	public static class Resources
	{
		static Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

		/// <summary>A TextAsset from Resources/&lt;path&gt;.json|.txt|.bytes beside the assembly, or a prefab from a
		/// placeholder &lt;path&gt;.prefab (components by type name, their fields in JSON); art is not here, so
		/// anything else is null.</summary>
		public static Object Load(string path)
		{
			Object found;
			if (sLoaded.TryGetValue(path, out found))
				return found;
			foreach (string ext in new[] { ".json", ".txt", ".bytes" }) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar) + ext);
				if (File.Exists(file)) {
					TextAsset asset = new TextAsset { mText = File.ReadAllText(file) };
					asset.mName = Path.GetFileName(path);
					return sLoaded[path] = asset;
				}
			}
			string prefab = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar) + ".prefab");
			if (!File.Exists(prefab))
				return null;
			// An inactive object outside the scene, as a prefab asset is: level loads leave it, Instantiate copies it.
			GameObject go = new GameObject(Path.GetFileName(path)) { mActive = false };
			Engine.sObjects.Remove(go);
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(prefab), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip })) {
				foreach (JsonProperty component in doc.RootElement.EnumerateObject()) {
					Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(component.Name)).First(t => t != null);
					Component c = go.AddComponent(type);
					foreach (JsonProperty field in component.Value.EnumerateObject()) {
						FieldInfo f = type.GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						f.SetValue(c, field.Value.Deserialize(f.FieldType));
					}
				}
			}
			return sLoaded[path] = go;
		}
	}

	/// <summary>Preferences kept in PlayerPrefs.json in persistentDataPath; Save writes them.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sPrefs;
		static string sFile;

		static Dictionary<string, string> Prefs
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (sPrefs == null || file != sFile) {
					sFile = file;
					sPrefs = new Dictionary<string, string>();
					try {
						if (File.Exists(file))
							sPrefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? sPrefs;
					} catch (Exception e) {
						Debug.LogWarning("PlayerPrefs could not be read: " + e.Message);
					}
				}
				return sPrefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static string GetString(string key) { string v; return Prefs.TryGetValue(key, out v) ? v : ""; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void DeleteKey(string key) { Prefs.Remove(key); }

		public static void Save()
		{
			Dictionary<string, string> prefs = Prefs;
			File.WriteAllText(sFile, JsonSerializer.Serialize(prefs));
		}
	}

	/// <summary>Writes to the console.</summary>
	public static class Debug
	{
		static void Write(string level, object message, Object context)
		{
			Console.WriteLine(level + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message, null); }
		public static void Log(object message, Object context) { Write("", message, context); }
		public static void LogWarning(object message) { Write("Warning: ", message, null); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message, context); }
		public static void LogError(object message) { Write("Error: ", message, null); }
		public static void LogError(object message, Object context) { Write("Error: ", message, context); }
	}

	/// <summary>A download: file:// URLs are read from disk at once, others fetched with HttpClient in the
	/// background. A coroutine yielding it waits for isDone.</summary>
	public sealed class WWW
	{
		static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool mDone;
		byte[] mBytes = new byte[0];
		string mError;

		public WWW(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
				try {
					mBytes = File.ReadAllBytes(LocalPath(url));
				} catch (Exception e) {
					mError = "Couldn't open file " + url + ": " + e.Message;
				}
				mDone = true;
			} else
				Task.Run(() => Fetch(url));
		}

		/// <summary>The file a file:// URL names; extra slashes after the scheme are allowed.</summary>
		static string LocalPath(string url)
		{
			string path = Uri.UnescapeDataString(url.Substring("file://".Length));
			if (path.Length > 2 && path[0] == '/' && path[2] == ':')
				return path.Substring(1);
			return Path.DirectorySeparatorChar == '/' ? "/" + path.TrimStart('/') : path;
		}

		async Task Fetch(string url)
		{
			try {
				using (HttpResponseMessage response = await sClient.GetAsync(url)) {
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					if (response.IsSuccessStatusCode)
						mBytes = body;
					else
						mError = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				mError = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			mDone = true;
		}

		public bool isDone { get { return mDone; } }
		public float progress { get { return mDone ? 1f : 0f; } }
		public string error { get { return mDone ? mError : null; } }
		public byte[] bytes { get { return mDone ? mBytes : new byte[0]; } }

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
	}
}
