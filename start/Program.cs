// The start: the Unity player's part and no more. It registers the scene table, loads scene 0 and runs the
// frame loop, reading the console between frames (one command a line, from standard input or a file).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

public static class Program
{
	const string Help =
		"wait SECONDS            let the game run\n" +
		"show [PATH]             the scene, the active objects under PATH with their texts\n" +
		"press PATH [METHOD]     press the button at PATH, or send METHOD to its scripts\n" +
		"                        (NAME#N in PATH: the N-th child named NAME, e.g. a list's row)\n" +
		"touch X Y               tap the screen (960x640, origin bottom left)\n" +
		"swipe X1 Y1 X2 Y2       drag a finger across the screen\n" +
		"shake                   shake the device\n" +
		"key escape              the Back key\n" +
		"type TEXT               give the open keyboard its text\n" +
		"quit                    quit the game";

	public static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Scenes.Register();
		Engine.LoadLevel(0);
		Engine.Step();
		Console.WriteLine("Insects War is running; `help` lists the commands.");
		string line;
		while (!Engine.HasQuit && (line = input.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			Run(line.Trim(), Console.Out);
		}
		if (!Engine.HasQuit)
		{
			Application.Quit();
			Engine.Step();
		}
		return 0;
	}

	/// <summary>Runs one console command, stepping the frames it takes.</summary>
	public static void Run(string line, TextWriter output)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Length > w[0].Length ? line.Substring(w[0].Length).Trim() : "";
		try
		{
			switch (w[0])
			{
				case "help": output.WriteLine(Help); break;
				case "wait": Frames((int)Math.Ceiling(Number(w, 1) / Engine.FrameTime)); break;
				case "show": Show(rest.Length > 0 ? rest : null, output); break;
				case "press":
					GameObject target = Find(w[1]);
					if (target == null) output.WriteLine("no active object " + w[1]);
					else if (!Engine.Press(target, w.Length > 2 ? w[2] : null)) output.WriteLine("nothing to press on " + w[1]);
					Frames(1);
					break;
				case "touch": Touchscreen.Touch(Number(w, 1), Number(w, 2)); Play(); break;
				case "swipe": Touchscreen.Swipe(Number(w, 1), Number(w, 2), Number(w, 3), Number(w, 4), 8); Play(); break;
				case "shake": Touchscreen.Shake(); Play(); break;
				case "key":
					if (rest != "escape") output.WriteLine("only `key escape` is known");
					else { Touchscreen.Escape(); Play(); }
					break;
				case "type":
					if (!Touchscreen.Type(rest)) output.WriteLine("no keyboard is open");
					Frames(1);
					break;
				case "quit": Application.Quit(); Frames(1); break;
				default: output.WriteLine("unknown command; `help` lists them"); break;
			}
		}
		catch (IndexOutOfRangeException)
		{
			output.WriteLine("missing an argument; `help` lists them");
		}
	}

	/// <summary>GameObject.Find, where a path segment NAME#N picks the N-th child of that name (a list's rows share one name).</summary>
	static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		if (path.IndexOf('#') < 0) return GameObject.Find(path);
		GameObject g = GameObject.Find(parts[0]);
		for (int i = 1; i < parts.Length && g != null; i++)
		{
			int hash = parts[i].LastIndexOf('#'), n;
			if (hash < 0 || !int.TryParse(parts[i].Substring(hash + 1), out n)) { g = g.transform.Find(parts[i]).gameObject; continue; }
			Transform t = g.transform;
			g = null;
			for (int c = 0; c < t.GetChildCount() && g == null; c++)
				if (t.GetChild(c).name == parts[i].Substring(0, hash) && --n == 0) g = t.GetChild(c).gameObject;
		}
		for (Transform t = g == null ? null : g.transform; t != null; t = t.parent)
			if (!t.gameObject.active) return null;
		return g;
	}

	static float Number(string[] w, int i)
	{
		return float.Parse(w[i], CultureInfo.InvariantCulture);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.HasQuit; i++) Engine.Step();
	}

	static void Play()
	{
		while (Touchscreen.Busy && !Engine.HasQuit) Engine.Step();
		Frames(1);
	}

	/// <summary>Prints the scene level and the active objects (under path) with their scripts and texts; "(scale 0)"
	/// marks an object scaled to nothing, hidden on the screen, whose parts are then left out.</summary>
	public static void Show(string path, TextWriter output)
	{
		output.WriteLine("scene " + Engine.LoadedLevel);
		UnityEngine.Object[] cameras = UnityEngine.Object.FindObjectsOfType(typeof(Camera));
		view = cameras.Length > 0 ? (Camera)cameras[0] : null;
		if (path != null)
		{
			GameObject g = Find(path);
			if (g == null) output.WriteLine("no active object " + path);
			else Show(g, 0, output);
			return;
		}
		foreach (GameObject g in Engine.Roots())
			if (g.active && OnScreen(g)) Show(g, 0, output);
	}

	/// <summary>Where the object is on the screen, in pixels: "x,y" (a touch there hits its collider).</summary>
	static string At(GameObject g)
	{
		Vector3 p = ScreenPoint(g);
		return Math.Round(p.x) + "," + Math.Round(p.y);
	}

	/// <summary>A root placed off the screen (art waiting to slide in) is not on it.</summary>
	static bool OnScreen(GameObject g)
	{
		Vector3 p = ScreenPoint(g);
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	/// <summary>The scene's camera while show runs (none: every object at the screen's centre).</summary>
	static Camera view;

	static Vector3 ScreenPoint(GameObject g)
	{
		return view == null ? new Vector3(Screen.width / 2, Screen.height / 2, 0) : view.WorldToScreenPoint(g.transform.position);
	}

	static void Show(GameObject g, int depth, TextWriter output)
	{
		StringBuilder b = new StringBuilder(new string(' ', depth * 2)).Append(g.name);
		bool hidden = g.transform.localScale.x == 0 || g.transform.localScale.y == 0;
		if (hidden) b.Append(" (scale 0)");
		foreach (Component c in Engine.Components(g))
		{
			if (c is SpriteText t) b.Append(" \"").Append(t.Text).Append('"');
			else if (c is UIProgressBar p) b.Append(" [").Append(p.Value.ToString("0.00", CultureInfo.InvariantCulture)).Append(']');
			else if (c is BoxCollider box && box.size.x * box.size.y != 0) b.Append(" @").Append(At(g));
			else if (c is MonoBehaviour && c.GetType().Assembly == typeof(Program).Assembly) b.Append(" <").Append(c.GetType().Name).Append('>');
		}
		output.WriteLine(b.ToString());
		if (hidden && depth > 0) return;
		for (int i = 0; i < g.transform.GetChildCount(); i++)
		{
			GameObject child = g.transform.GetChild(i).gameObject;
			if (child.active) Show(child, depth + 1, output);
		}
	}
}
