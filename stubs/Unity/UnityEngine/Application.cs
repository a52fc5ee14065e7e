// Stand-in for Unity's Application, Screen, Time, Debug, GUI, WaitForSeconds, Coroutine and AsyncOperation.
// The platform is Android (the build the UC code is for); the screen is 960x640.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

	public sealed class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void LoadLevel(int index) { Engine.RequestLoad(index); }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			Engine.RequestLoad(index);
			// Unity's AsyncOperation reports isDone and progress; this one has no members.
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit() { Engine.RequestQuit(); }
	}

	public sealed class Screen
	{
		public static int width { get { return 960; } }

		public static int height { get { return 640; } }

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public sealed class Time
	{
		public static float deltaTime { get { return Engine.deltaTime; } }

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = value; }
		}
	}

	public sealed class Debug
	{
		public static void Log(object message)
		{
			// Messages go to standard error here, not to Unity's console and player log.
			Console.Error.WriteLine(message);
		}

		internal static void LogException(Exception e, string where)
		{
			Console.Error.WriteLine("Exception in " + where + ": " + e);
		}

		/// <summary>
		/// Draws nothing here; in Unity the line shows in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal bool done;
	}

	public sealed class AsyncOperation
	{
	}

	public class GUISkin : Object
	{
	}

	public class GUIContent
	{
		public static GUIContent none = new GUIContent();
	}

	public class GUIStyle
	{
		public static GUIStyle none = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
	}

	/// <summary>Immediate-mode GUI: nothing is drawn and no button is ever clicked.</summary>
	public class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin { get; set; }

		public static Matrix4x4 matrix { get; set; }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return false; }

		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text) { return false; }

		public static void Label(Rect position, string text) { }
	}

	public class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
	}
}
