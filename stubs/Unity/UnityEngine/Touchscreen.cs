// Stand-in for the device's screen, accelerometer, Back key and keyboard: the console queues what a
// finger does, one input frame a player frame (read by Input).
namespace UnityEngine.StandIn
{
	public static class Touchscreen
	{
		/// <summary>True while queued input frames remain to be played.</summary>
		public static bool Busy { get { return Input.Busy; } }

		/// <summary>A tap: the finger goes down at (x, y) for one frame and lifts on the next.</summary>
		public static void Touch(float x, float y)
		{
			Vector3 p = new Vector3(x, y, 0);
			Input.Enqueue(new Input.Frame { position = p, down = true });
			Input.Enqueue(new Input.Frame { position = p });
		}

		/// <summary>A drag from (x1, y1) to (x2, y2) over the given number of frames, then the finger lifts.</summary>
		public static void Swipe(float x1, float y1, float x2, float y2, int frames)
		{
			for (int i = 0; i <= frames; i++)
			{
				float f = (float)i / frames;
				Input.Enqueue(new Input.Frame { position = new Vector3(x1 + (x2 - x1) * f, y1 + (y2 - y1) * f, 0), down = true });
			}
			Input.Enqueue(new Input.Frame { position = new Vector3(x2, y2, 0) });
		}

		/// <summary>A strong shake of the device for a quarter second (8 frames: a hand shakes longer than the 4 readings a game may count).</summary>
		public static void Shake()
		{
			for (int i = 0; i < 8; i++)
				Input.Enqueue(new Input.Frame { acceleration = new Vector3(i % 2 == 0 ? 3f : -3f, 3f, 0) });
		}

		/// <summary>The Back key, released on the next frame.</summary>
		public static void Escape()
		{
			Input.Enqueue(new Input.Frame { escape = true });
		}

		/// <summary>Gives the open on-screen keyboard its text and closes it; false when none is open.</summary>
		public static bool Type(string text)
		{
			TouchScreenKeyboard k = TouchScreenKeyboard.open;
			if (k == null) return false;
			k.text = text;
			k.done = true;
			TouchScreenKeyboard.open = null;
			return true;
		}
	}
}
