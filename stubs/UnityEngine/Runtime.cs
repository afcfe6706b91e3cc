// Stand-in for the Unity engine's services: Time, Random, Screen, Input, Camera, Physics, GUI, rendering, audio, Application, Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();

		/// <summary>An int from min up to max, max excluded.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : source.Next(min, max);
		}
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public static class Input
	{
		static bool tapped;
		static bool back;
		public static Vector3 mousePosition { get; private set; }

		/// <summary>The next frame has a tap at these screen pixels (origin bottom left).</summary>
		public static void Tap(float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			tapped = true;
		}

		/// <summary>The next frame has the Back key.</summary>
		public static void Back()
		{
			back = true;
		}

		internal static void EndFrame()
		{
			tapped = false;
			back = false;
		}

		public static bool GetMouseButtonDown(int button) { return button == 0 && tapped; }
		public static bool GetMouseButton(int button) { return button == 0 && tapped; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && back; }
	}

	/// <summary>An orthographic camera 640 world units high, centred on its object.</summary>
	public class Camera : Behaviour
	{
		public const float Height = 640f;

		public static Camera main
		{
			get { return Engine.Objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Ray ScreenPointToRay(Vector3 point)
		{
			float unit = Height / Screen.height;
			Vector3 p = transform.position;
			return new Ray { origin = new Vector3(p.x + (point.x - Screen.width / 2f) * unit, p.y + (point.y - Screen.height / 2f) * unit, p.z), direction = new Vector3(0, 0, 1) };
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			float unit = Height / Screen.height;
			Vector3 p = transform.position;
			return new Vector3((world.x - p.x) / unit + Screen.width / 2f, (world.y - p.y) / unit + Screen.height / 2f, world.z);
		}
	}

	public class Collider : Component
	{
	}

	/// <summary>A box of the given size in world units, centred on its object.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(100, 100, 1);

		public bool Contains(Vector3 point)
		{
			Vector3 c = transform.position;
			return Math.Abs(point.x - c.x) <= size.x / 2 && Math.Abs(point.y - c.y) <= size.y / 2;
		}
	}

	public static class Physics
	{
		/// <summary>Hits the box of an active object that holds the ray's x,y; of several, the one nearest the camera.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			BoxCollider box = Engine.Objects.Select(o => o.GetComponent<BoxCollider>())
				.Where(b => b != null && b.Contains(ray.origin))
				.OrderBy(b => b.transform.position.z).FirstOrDefault();
			hit = new RaycastHit { collider = box };
			return box != null;
		}
	}

	public static class GUI
	{
		internal static readonly List<KeyValuePair<Rect, string>> drawn = new List<KeyValuePair<Rect, string>>();

		/// <summary>The buttons drawn in the last frame, in GUI coordinates (origin top left).</summary>
		public static IList<KeyValuePair<Rect, string>> Buttons { get { return drawn.ToList(); } }

		public static bool Button(Rect position, string text)
		{
			drawn.Add(new KeyValuePair<Rect, string>(position, text));
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonDown(0) && position.Contains(new Vector3(m.x, Screen.height - m.y, 0));
		}
	}

	public class Texture : Object
	{
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public static class Resources
	{
		/// <summary>A texture when Resources/path.* lies beside the game, else null.</summary>
		public static Object Load(string path)
		{
			string folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
			bool found = System.IO.Directory.Exists(folder) && System.IO.Directory.GetFiles(folder, path + ".*").Length > 0;
			return found ? new Texture { name = path } : null;
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Prints what is heard.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		public void Play()
		{
			string what = clip != null ? clip.name : gameObject.name;
			Debug.Log("sound: " + what + (loop ? " (looped, volume " + volume.ToString(CultureInfo.InvariantCulture) + ")" : ""));
		}

		public void Stop()
		{
			Debug.Log("sound stops: " + (clip != null ? clip.name : gameObject.name));
		}
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.loadedLevel; } }

		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(Engine.SceneIndex(name));
		}

		public static void LoadLevel(int index)
		{
			Engine.RequestLoad(index);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("open URL: " + url);
		}

		/// <summary>The phone's language, from the current culture (LANG).</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
				{
				case "en": return SystemLanguage.English;
				case "es": return SystemLanguage.Spanish;
				case "de": return SystemLanguage.German;
				case "fr": return SystemLanguage.French;
				case "pt": return SystemLanguage.Portuguese;
				case "it": return SystemLanguage.Italian;
				case "ca": return SystemLanguage.Catalan;
				default: return SystemLanguage.Unknown;
				}
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
