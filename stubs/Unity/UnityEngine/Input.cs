// Stand-in for Unity's Input, Touch, Event and TouchScreenKeyboard, fed frame by frame by the console
// (StandIn.Touchscreen) instead of a screen: touches and the mouse, the accelerometer, the Back key and
// the on-screen keyboard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7, Layout = 8 }

	public enum TouchScreenKeyboardType { Default = 0, NumberPad = 4 }

	public struct Touch
	{
		internal Vector2 pos;
		internal TouchPhase ph;

		public Vector2 position { get { return pos; } }

		public TouchPhase phase { get { return ph; } }
	}

	public sealed class Input
	{
		internal class Frame
		{
			public Vector3 position;
			public bool down;
			public bool? press;
			public Vector3 acceleration;
			public bool escape;
		}

		static readonly Queue<Frame> frames = new Queue<Frame>();
		static Frame current = new Frame();
		static bool wasDown;
		static Vector3 lastPosition;
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		static long lastInputAt = -1000;

		internal static void Enqueue(Frame f) { frames.Enqueue(f); }

		internal static bool Busy { get { return frames.Count > 0; } }

		internal static void Reset()
		{
			frames.Clear();
			current = new Frame();
			wasDown = false;
			TouchScreenKeyboard.open = null;
		}

		internal static void NextFrame()
		{
			wasDown = current.down;
			lastPosition = current.position;
			if (frames.Count > 0)
			{
				// A finger moves in real time: queued input plays at the frame rate of the wall clock
				// (the game times its slice trails with DateTime.Now).
				long due = lastInputAt + (long)(StandIn.Engine.FrameTime * 1000);
				if (clock.ElapsedMilliseconds < due) System.Threading.Thread.Sleep((int)(due - clock.ElapsedMilliseconds));
				lastInputAt = clock.ElapsedMilliseconds;
			}
			current = frames.Count > 0 ? frames.Dequeue() : new Frame { position = current.position };
			Event.current.type = current.down && !wasDown ? EventType.MouseDown
				: !current.down && wasDown ? EventType.MouseUp
				: current.down && current.position != lastPosition ? EventType.MouseDrag
				: EventType.Repaint;
		}

		public static Vector3 mousePosition { get { return current.position; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && current.down && !wasDown; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && !current.down && wasDown; }

		public static Vector3 acceleration { get { return current.acceleration; } }

		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && current.escape; }

		public static int touchCount { get { return current.down || wasDown ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			TouchPhase phase = current.down && !wasDown ? TouchPhase.Began
				: !current.down ? TouchPhase.Ended
				: current.position != lastPosition ? TouchPhase.Moved
				: TouchPhase.Stationary;
			return new Touch { pos = current.position, ph = phase };
		}
	}

	public class Event
	{
		public static Event current { get; set; } = new Event();

		public EventType type { get; set; } = EventType.Repaint;
	}

	/// <summary>The on-screen keyboard: the console's `type TEXT` fills the one last opened and closes it.</summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard open;

		public TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			this.text = text;
			open = this;
		}

		public string text { get; set; }

		public bool done { get; internal set; }
	}
}
