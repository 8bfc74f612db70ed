// Stand-in for Unity's runtime services: time, application, input, player prefs, logging, resources,
// asset bundles, WWW (a real HTTP GET), coroutine yields and the sign-in service (which never signs in).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}

		/// <summary>No browser here: the URL is printed and kept in PlayerLoop.OpenedUrls.</summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			PlayerLoop.OpenedUrls.Add(url);
		}
	}

	public static class Input
	{
		/// <summary>This host has no keyboard: no key is ever down.</summary>
		public static bool GetKeyDown(string name) { return false; }
	}

	/// <summary>Kept in memory for the life of the process.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return ints.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR " + message); }
	}

	public static class Resources
	{
		/// <summary>The prefab the host registered under this path, or null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			return PlayerLoop.prefabs.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		public static void UnloadUnusedAssets() { }
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets;

		internal AssetBundle(Dictionary<string, Object> assets) { this.assets = assets; }

		/// <summary>The bundle the host registered under this file path, or null.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			AssetBundle b;
			return PlayerLoop.bundles.TryGetValue(path, out b) ? b : null;
		}

		public Object Load(string name, Type type)
		{
			Object o;
			return assets.TryGetValue(name, out o) && type.IsInstanceOfType(o) ? o : null;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A real HTTP GET, started at once; a coroutine that yields it resumes once it is done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> request;

		public WWW(string url)
		{
			this.url = url;
			request = client.GetByteArrayAsync(url);
		}

		public readonly string url;
		public bool isDone { get { return request.IsCompleted; } }
		public byte[] bytes { get { return isDone && error == null ? request.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(bytes); } }

		public string error
		{
			get { return !isDone ? null : request.IsFaulted ? request.Exception.InnerException.Message : request.IsCanceled ? "timed out" : null; }
		}
	}

	/// <summary>Sign-in stand-in: there is no sign-in service, so Authenticate always answers false.</summary>
	public class LocalUser
	{
		public string userName = string.Empty;
		public string id = string.Empty;
		public bool underage;

		public void Authenticate(Action<bool> callback) { callback(false); }
	}

	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();
	}
}
