// Stand-in for the Unity player (the host program, not rebuilt): builds the scene SideSwype's
// scripts expect, runs the frame loop as Unity does (Awake/Start once, then Update and OnGUI each
// frame, OnApplicationQuit at the end) and turns typed commands into input:
//   tap X Y | rtap X Y | swipe X1 Y1 X2 Y2 | key NAME | wait SECONDS | quit
// (screen pixels, top-left origin). There is no renderer: the game's log lines are its screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Ralvelia;
using UnityEngine;

public class Player
{
	public readonly UnityManager manager;
	public bool ended;
	readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
	GameState shown_state = (GameState)(-1);

	public Player(string data_path, string server_url, bool editor = false, int? seed = null,
		RuntimePlatform platform = RuntimePlatform.Android)
	{
		GameObject.scene.Clear();
		Input.Reset();
		Application.quitRequested = false;
		Application.isEditor = editor;
		Application.platform = platform;
		Application.targetFrameRate = -1;
		Application.persistentDataPath = data_path;
		Screen.width = 540;
		Screen.height = 960;
		Screen.dpi = 240f;
		Time.frameCount = 0;
		if (seed.HasValue) UnityEngine.Random.seed = seed.Value;
		MoreGames.server_url = server_url;

		// the scene
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = cam.AddComponent<Camera>();	// orthographic
		camera.orthographicSize = 480f;

		GameObject go = new GameObject("SideSwype");
		UnityAudioLayer audio = go.AddComponent<UnityAudioLayer>();
		// blank placeholders for the missing music
		audio.music_clips = new AudioClip[] { new AudioClip { name = "menu" }, new AudioClip { name = "ice" }, new AudioClip { name = "fire" } };
		UnityRenderLayer layer = go.AddComponent<UnityRenderLayer>();
		Collider box = go.AddComponent<Collider>();
		box.size = new Vector3(Screen.width * 2f, Screen.height * 2f, 1f);
		manager = go.AddComponent<UnityManager>();
		manager.audio_layer_script = audio;
		manager.render_layer_script = new UnityRenderLayer[] { layer };
		// a blank material and texture stand for the missing atlas art
		manager.base_material = new Material { name = "atlas", mainTexture = new Texture { name = "atlas (blank)" } };
		manager.box = box;
	}

	public RGame game { get { return manager.game; } }

	static void Call(MonoBehaviour b, string method, params object[] args)
	{
		MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m != null) m.Invoke(b, args);
	}

	List<MonoBehaviour> Behaviours()
	{
		var list = new List<MonoBehaviour>();
		foreach (GameObject g in GameObject.scene.ToArray())
			foreach (Component c in g.components)
				if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
		return list;
	}

	public void Frame()
	{
		if (ended) return;
		// Time advances a fixed 1/targetFrameRate seconds a frame (1/60 when unset), not the
		// measured time Unity uses.
		Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
		List<MonoBehaviour> all = Behaviours();
		// Awake runs on the first frame a behaviour is found, just before its Start, where Unity
		// calls Awake when the object is created.
		foreach (MonoBehaviour b in all) if (!started.Contains(b)) Call(b, "Awake");
		foreach (MonoBehaviour b in all) if (started.Add(b)) Call(b, "Start");
		foreach (MonoBehaviour b in all) Call(b, "Update");
		// OnGUI runs once a frame with no GUI events, while Unity calls it for each GUI event,
		// several times a frame.
		foreach (MonoBehaviour b in all) Call(b, "OnGUI");
		Input.EndFrame();
		Time.frameCount++;
		if (game != null && game.game_state != shown_state)
		{
			shown_state = game.game_state;
			Console.WriteLine("[screen] " + shown_state);
		}
		if (Application.quitRequested) Quit();
	}

	public void Frames(int n) { for (int i = 0; i < n && !ended; i++) Frame(); }

	public void Wait(float seconds)
	{
		Frames((int)Math.Round(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60)));
	}

	static Vector3 ScreenPoint(float x, float y) { return new Vector3(x, Screen.height - y, 0f); }

	public void Tap(float x, float y, int button = 0)
	{
		Input.mousePosition = ScreenPoint(x, y);
		Input.SetMouseButton(button, true);
		Frames(3);
		Input.SetMouseButton(button, false);
		Frame();
	}

	public void Swipe(float x1, float y1, float x2, float y2)
	{
		Input.mousePosition = ScreenPoint(x1, y1);
		Input.SetMouseButton(0, true);
		Frame();
		for (int i = 1; i <= 8; i++)
		{
			Input.mousePosition = ScreenPoint(x1 + (x2 - x1) * i / 8f, y1 + (y2 - y1) * i / 8f);
			Frame();
		}
		Input.SetMouseButton(0, false);
		Frame();
	}

	public void Key(KeyCode k)
	{
		Input.SetKey(k, true);
		Frame();
		Input.SetKey(k, false);
		Frame();
	}

	public void Quit()
	{
		if (ended) return;
		// No OnApplicationPause is ever sent by this host, so OnApplicationQuit is the only one of
		// UnityManager's two save calls it triggers.
		foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationQuit");
		ended = true;
		Console.WriteLine("[player] quit");
	}

	// One command; false when it could not be read.
	public bool Command(string line)
	{
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		Func<int, float> f = i => float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture);
		try
		{
			switch (w[0])
			{
				case "tap": Tap(f(1), f(2)); return true;
				case "rtap": Tap(f(1), f(2), 1); return true;
				case "swipe": Swipe(f(1), f(2), f(3), f(4)); return true;
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); return true;
				case "wait": Wait(f(1)); return true;
				case "quit": Quit(); return true;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { }
		Console.WriteLine("[player] cannot read: " + line.Trim());
		return false;
	}

	public void Run(TextReader input)
	{
		Frame();
		string line;
		while (!ended && (line = input.ReadLine()) != null)
		{
			Console.WriteLine("> " + line.Trim());
			Command(line);
		}
		Quit();
	}

	public static int Main(string[] args)
	{
		string data = "SideSwypeData";
		string server = new Uri(Path.Combine(AppContext.BaseDirectory, "MoreGamesServer") + Path.DirectorySeparatorChar).AbsoluteUri;
		bool editor = false;
		int? seed = null;
		RuntimePlatform platform = RuntimePlatform.Android;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--editor": editor = true; break;
				case "--seed": int n; if (!int.TryParse(args[++i], out n)) goto default; seed = n; break;
				case "--data": data = args[++i]; break;
				case "--server": server = args[++i]; break;
				case "--platform": if (!Enum.TryParse(args[++i], true, out platform)) goto default; break;
				default:
					Console.Error.WriteLine("usage: UnityPlayer [--editor] [--seed N] [--data DIR] [--server URL] [--platform "
						+ string.Join("|", Enum.GetNames(typeof(RuntimePlatform))) + "]");
					return 2;
			}
		}
		new Player(Path.GetFullPath(data), server, editor, seed, platform).Run(Console.In);
		return 0;
	}
}
