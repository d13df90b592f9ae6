// Stand-in for Unity's core runtime (objects, components, input, time, screen, application, GUI):
// the members SideSwype calls; the host (stubs/UnityPlayer) sets the state Unity would. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/60 until the host sets it; Unity's is read-only and measures the last frame.
		/// </summary>
		public static float deltaTime = 1f / 60f;
		public static int frameCount;
	}

	public static class Screen
	{
		public static int width = 540;
		public static int height = 960;
		public static float dpi = 240f;
	}

	public enum KeyCode
	{
		None, Return, Escape, Space, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, A, E, X,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	// Input as the host sets it for the current frame; "previous" is the frame before.
	public static class Input
	{
		static readonly bool[] buttons = new bool[3], prev_buttons = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), prev_keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static bool GetMouseButton(int b) { return buttons[b]; }
		public static bool GetMouseButtonUp(int b) { return prev_buttons[b] && !buttons[b]; }
		public static bool GetKey(KeyCode k) { return keys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return keys.Contains(k) && !prev_keys.Contains(k); }

		// host side
		public static void SetMouseButton(int b, bool held) { buttons[b] = held; }
		public static void SetKey(KeyCode k, bool held) { if (held) keys.Add(k); else keys.Remove(k); }
		public static void EndFrame()
		{
			Array.Copy(buttons, prev_buttons, buttons.Length);
			prev_keys.Clear();
			prev_keys.UnionWith(keys);
		}
		public static void Reset()
		{
			Array.Clear(buttons); Array.Clear(prev_buttons); keys.Clear(); prev_keys.Clear();
		}
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxEditor, IPhonePlayer, Android, WP8Player }

	public static class Application
	{
		public static bool isEditor;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate = -1;
		public static string persistentDataPath = ".";
		public static bool quitRequested;	// host reads it after the frame
		/// <summary>
		/// Only raises a flag that the host acts on after the frame, even with isEditor set; Unity
		/// ignores Quit in the editor.
		/// </summary>
		public static void Quit() { quitRequested = true; }
		/// <summary>
		/// Only logs the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void CaptureScreenshot(string filename, int superSize)
		{
			Debug.Log("CaptureScreenshot: " + filename + " (no renderer in the stand-in: nothing written)");
		}
	}

	public class Object
	{
		public string name;
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour { }

	public class GameObject : Object
	{
		// every live game object, in creation order (the scene)
		public static readonly List<GameObject> scene = new List<GameObject>();
		public readonly List<Component> components = new List<Component>();
		public Transform transform;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public static GameObject Find(string name) { return scene.Find(g => g.name == name); }

		public T AddComponent<T>() where T : Component, new() { return (T)Add(new T()); }

		public Component AddComponent(string className)
		{
			return Add((Component)Activator.CreateInstance(typeof(GameObject).Assembly.GetType("UnityEngine." + className, true)));
		}

		Component Add(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type t) { return components.Find(c => t.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
	}

	public static class Resources
	{
		// No asset files ship with SideSwype's scripts: nothing is found.
		public static Object Load(string path) { return null; }
	}

	public static class GUI
	{
		// A button is clicked when the left button is released over it (GUI space: top-left origin).
		public static bool Button(Rect r, string text)
		{
			Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			return Input.GetMouseButtonUp(0) && r.Contains(p);
		}
	}
}
