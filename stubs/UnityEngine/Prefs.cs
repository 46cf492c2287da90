// Stand-in for Unity's PlayerPrefs, Application, SystemInfo, WWW, Time, Input, Debug, Handheld and Screen (UnityEngine), written for this game's scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	// A JSON file PlayerPrefs.json in the data folder, written on each change.
	public static class PlayerPrefs
	{
		static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Read()
		{
			Dictionary<string, object> prefs = new Dictionary<string, object>();
			if (File.Exists(File_)) {
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(File_))) {
					foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
						prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
					}
				}
			}
			return prefs;
		}

		static void Write(Dictionary<string, object> prefs) { File.WriteAllText(File_, JsonSerializer.Serialize(prefs)); }

		static void Set(string key, object value)
		{
			Dictionary<string, object> prefs = Read();
			prefs[key] = value;
			Write(prefs);
		}

		public static bool HasKey(string key) { return Read().ContainsKey(key); }
		public static int GetInt(string key) { object v; return Read().TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static string GetString(string key) { object v; return Read().TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteAll() { Write(new Dictionary<string, object>()); }
	}

	public static class Application
	{
		// GAME_DATA_PATH, or GameData in the user's home.
		public static string persistentDataPath
		{
			get {
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) {
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "GameData");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit() { Player.QuitRequested = true; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This is always the same fixed text, whereas Unity reports the device's model.
		/// </summary>
		public static string deviceModel { get { return "Stand-in device"; } }

		// A Guid kept in the data folder.
		public static string deviceUniqueIdentifier
		{
			get {
				// The identifier is a random Guid made once and kept in DeviceId.txt, so deleting
				// the file or changing GAME_DATA_PATH gives a new one, whereas Unity derives it
				// from the device.
				string file = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
				if (!File.Exists(file)) {
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(file).Trim();
			}
		}
	}

	// A download (file:// or http(s)) that a coroutine can wait for.
	public sealed class WWW
	{
		static HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task<byte[]> task;
		readonly string url;
		Texture2D image;

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(() => url.StartsWith("file://") ? Task.FromResult(File.ReadAllBytes(new Uri(url).LocalPath)) : http.GetByteArrayAsync(url));
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted ? task.Exception.GetBaseException().Message : null; } }
		public string text { get { return task.IsCompletedSuccessfully ? Encoding.UTF8.GetString(task.Result) : ""; } }

		public Texture2D texture
		{
			get {
				if (image == null) {
					image = new Texture2D();
					image.name = url;
				}
				return image;
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	// Set by the Player's commands.
	public static class Input
	{
		internal static bool held, up;

		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Player.console.WriteLine(message == null ? "Null" : message.ToString());
		}
	}

	public static class Handheld
	{
		/// <summary>
		/// This does nothing, whereas Unity vibrates a handheld device.
		/// </summary>
		public static void Vibrate() { }
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}
}
