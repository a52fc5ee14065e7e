// Stand-in for Unity's Resources (the file under Resources/ where one exists, else a blank placeholder of
// the asked type), PlayerPrefs (a key/value file under INSECTSWAR_DATA) and WWW/WWWForm (real HTTP on
// HttpClient, finishing in the background).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal static void Clear() { loaded.Clear(); }

		/// <summary>The folder the Resources files were copied to beside the program.</summary>
		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			return Load(path, null);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance;
			Object o;
			if (loaded.TryGetValue(key, out o)) return o;
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
			string file = null;
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
					if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) { file = f; break; }
			// Any file found is returned as a TextAsset whatever type was asked, and a missing
			// asset gives a placeholder, where Unity's Load gives null.
			if (file != null) o = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			else o = Placeholder(path, systemTypeInstance ?? GuessType(path));
			loaded[key] = o;
			return o;
		}

		/// <summary>Without a type, the path tells what the art was: prefabs are objects, materials materials, the rest pictures.</summary>
		static Type GuessType(string path)
		{
			if (path.Contains("Material")) return typeof(Material);
			if (path.Contains("Prefab") || path == "Line" || path.StartsWith("Stars/") || path.StartsWith("Adventure/")) return typeof(GameObject);
			return typeof(Texture2D);
		}

		static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				GameObject g = new GameObject(name, true);
				Action<GameObject> furnish;
				if (StandIn.Engine.Prefabs.TryGetValue(path, out furnish)) furnish(g);
				return g;
			}
			if (type == typeof(Texture)) type = typeof(Texture2D);
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		/// <summary>
		/// UnloadAsset and UnloadUnusedAssets release nothing, not even the loaded cache, where
		/// Unity frees the assets' memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("INSECTSWAR_DATA");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
				return Path.Combine(dir, "PlayerPrefs.json");
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					string file = FilePath;
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		internal static void Unload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0;
		}

		public static string GetString(string key)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : "";
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			if (values == null) return;
			string file = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<WWW> pending = new List<WWW>();
		readonly Task task;
		readonly string _url;
		string _text = "";
		string _error;
		volatile bool done;

		public WWW(string url) : this(url, (HttpContent)null) { }

		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }

		public WWW(string url, byte[] postData) : this(url, new ByteArrayContent(postData)) { }

		WWW(string url, HttpContent body)
		{
			_url = url;
			lock (pending) pending.Add(this);
			task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = body == null ? await client.GetAsync(url) : await client.PostAsync(url, body);
					string text = await r.Content.ReadAsStringAsync();
					if (r.IsSuccessStatusCode) _text = text;
					else _error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e)
				{
					_error = e.GetBaseException().Message;
				}
				done = true;
				lock (pending) pending.Remove(this);
			});
		}

		/// <summary>Between frames the player lets the requests in flight finish, so a reply is read on the next frame.</summary>
		internal static void WaitPending()
		{
			Task[] tasks;
			lock (pending) tasks = pending.ConvertAll(w => w.task).ToArray();
			if (tasks.Length > 0) Task.WaitAll(tasks, TimeSpan.FromSeconds(15));
		}

		public bool isDone { get { return done; } }

		public string text { get { return done ? _text : ""; } }

		public string error { get { return done ? _error : null; } }

		public string url { get { return _url; } }

		/// <summary>
		/// This does nothing, so the request runs on to its end, where Unity's Dispose aborts the
		/// download.
		/// </summary>
		public void Dispose() { }
	}
}
