// The start: plays the engine's part for the game, loading its scenes and running frames on typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Screen points listed by the latest look, kept until the next look clears them, so "tap 3"
	/// taps the third thing that look printed.
	/// </summary>
	static readonly List<Vector3> lastLook = new List<Vector3>();

	public static void Main(string[] args)
	{
		Start(args);
		string line;
		// Prompt always returns true; it only prints the prompt before each read. The loop ends
		// when the game asks to quit or the input ends.
		while (!Engine.QuitRequested && Prompt() && (line = Console.ReadLine()) != null)
			Execute(line);
	}

	static bool Prompt()
	{
		Console.Write("> ");
		return true;
	}

	/// <summary>Loads the scene named in the arguments (else the first) and runs its first frame.</summary>
	public static void Start(string[] args)
	{
		// With no arguments the first registered scene loads. "--screen 800x480" sets width 800
		// and height 480, and any other argument names the scene, the last one winning.
		string scene = "StartLevel";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--screen" && i + 1 < args.Length)
			{
				string[] size = args[++i].Split('x');
				Screen.width = int.Parse(size[0]);
				Screen.height = int.Parse(size[1]);
			}
			else
				scene = args[i];
		}
		// Scenes must be registered first, because LoadScene throws on a name it does not know.
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	/// <summary>Runs one typed command.</summary>
	public static void Execute(string line)
	{
		// "tap Tag_BotonPlay" splits into the command "tap" and the rest "Tag_BotonPlay"; a bare
		// "look" leaves the rest empty.
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
		case "look":
			Look();
			break;
		case "tap":
			Tap(rest);
			break;
		case "back":
			Input.Back();
			Engine.Frame();
			break;
		case "wait":
			// Seconds become whole frames at 30 a second, so "wait 1" runs 30 frames and "wait
			// 0.5" runs 15. The invariant culture makes the dot the decimal sign.
			int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime);
			for (int i = 0; i < frames && !Engine.QuitRequested; i++)
				Engine.Frame();
			break;
		case "press":
			// The text must equal one of the two buttons of the dialog that is open.
			if (!Prime31.EtceteraAndroidManager.alertButtonClicked(rest))
				Console.WriteLine("no dialog button \"" + rest + "\"");
			break;
		case "quit":
			Engine.QuitRequested = true;
			break;
		case "":
			break;
		default:
			Console.WriteLine("commands: look, tap WHAT, back, wait SECONDS, press TEXT, quit");
			break;
		}
		// The game itself may ask to quit during the frames that tap, back or wait have just run.
		if (Engine.QuitRequested)
			Console.WriteLine("the game quits");
	}

	static void Tap(string what)
	{
		// A target is either "x y" screen coordinates, a number from the last look, or a name or
		// tag.
		string[] xy = what.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Vector3? point = null;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
			point = new Vector3(x, y, 0);
		else if (int.TryParse(what, out int n) && n >= 1 && n <= lastLook.Count)
			point = lastLook[n - 1];
		else
		{
			// A GUI Rect counts y from the top, so it is flipped. For Rect(100, 20, 200, 40) on a
			// 480-high screen the point is (200, 440). The last matching GUI button wins, and an
			// object is used only when no GUI button matched.
			foreach (KeyValuePair<Rect, string> b in GUI.Buttons.Where(b => b.Value == what))
				point = new Vector3(b.Key.x + b.Key.width / 2, Screen.height - (b.Key.y + b.Key.height / 2), 0);
			// Objects come sorted by z, lowest first, so the first match is the one nearest the
			// camera.
			GameObject go = OnScreen().FirstOrDefault(o => o.tag == what || o.name == what);
			if (point == null && go != null)
				point = Camera.main.WorldToScreenPoint(go.transform.position);
		}
		if (point == null)
		{
			Console.WriteLine("nothing on screen called \"" + what + "\"");
			return;
		}
		Input.Tap(point.Value.x, point.Value.y);
		Engine.Frame();
	}

	static IEnumerable<GameObject> OnScreen()
	{
		Camera camera = Camera.main;
		return Engine.Objects.Where(o =>
		{
			Vector3 p = camera.WorldToScreenPoint(o.transform.position);
			// Bounds are inclusive, and an object also has to pass Shown.
			return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height && Shown(o);
		}).OrderBy(o => o.transform.position.z);
	}

	static bool Shown(GameObject o)
	{
		tk2dSprite sprite = o.GetComponent<tk2dSprite>();
		tk2dTextMesh text = o.GetComponent<tk2dTextMesh>();
		Renderer renderer = o.GetComponent<Renderer>();
		// Shown means a collider, a sprite with alpha above 0, a non-empty text with alpha above
		// 0, or a renderer with a texture.
		return o.GetComponent<BoxCollider>() != null || (sprite != null && sprite.color.a > 0)
			|| (text != null && text.shownText != "" && text.color.a > 0) || (renderer != null && renderer.material.mainTexture != null);
	}

	/// <summary>Prints what the screen shows; a card's texts stand on the card's line.</summary>
	static void Look()
	{
		lastLook.Clear();
		Camera camera = Camera.main;
		List<GameObject> shown = OnScreen().ToList();
		foreach (GameObject o in shown)
		{
			Transform parent = o.transform.parent;
			// A text whose parent is a shown tappable object is skipped here, because its words
			// are printed on the parent's line instead.
			if (o.GetComponent<BoxCollider>() == null && o.GetComponent<tk2dTextMesh>() != null && parent != null && parent.gameObject.GetComponent<BoxCollider>() != null && shown.Contains(parent.gameObject))
				continue;
			lastLook.Add(camera.WorldToScreenPoint(o.transform.position));
			string line = lastLook.Count + ". " + o.name + (o.tag != "Untagged" ? " [" + o.tag + "]" : "") + " at " + o.transform.position;
			// A tappable object gathers the texts of all its active children, while anything else
			// shows only its own text.
			IEnumerable<tk2dTextMesh> texts = o.GetComponent<BoxCollider>() != null ? o.GetComponentsInChildren<tk2dTextMesh>() : new[] { o.GetComponent<tk2dTextMesh>() };
			foreach (tk2dTextMesh text in texts.Where(t => t != null && t.shownText != ""))
				line += " \"" + text.shownText.Replace("\n", " ") + "\"" + Colour(text.color);
			tk2dSprite sprite = o.GetComponent<tk2dSprite>();
			if (sprite != null)
				line += Colour(sprite.color);
			Renderer renderer = o.GetComponent<Renderer>();
			if (renderer != null && renderer.material.mainTexture != null)
				line += " texture " + renderer.material.mainTexture.name;
			Console.WriteLine(line);
		}
		foreach (KeyValuePair<Rect, string> b in GUI.Buttons)
		{
			// GUI buttons keep counting on from the objects' numbers, using the same flipped
			// centre that Tap computes.
			lastLook.Add(new Vector3(b.Key.x + b.Key.width / 2, Screen.height - (b.Key.y + b.Key.height / 2), 0));
			Console.WriteLine(lastLook.Count + ". GUI button \"" + b.Value + "\"");
		}
		string[] alert = Prime31.EtceteraAndroid.openAlert;
		if (alert != null)
			Console.WriteLine("dialog \"" + alert[0] + "\": " + alert[1] + " [" + alert[2] + "] [" + alert[3] + "]");
	}

	static string Colour(Color c)
	{
		// Only a colour other than opaque white is printed.
		return c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "" : " colour " + c;
	}
}
