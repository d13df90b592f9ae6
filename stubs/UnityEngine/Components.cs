// Stand-in for Unity's camera, physics, audio, rendering and web components: the members SideSwype
// calls. The camera and collider do real ray math; audio and meshes keep their state (nothing is
// heard or drawn). Not Unity's code.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float orthographicSize = 5f;

		// Orthographic: a ray straight down the view axis from the screen point (bottom-left origin, pixels).
		public Ray ScreenPointToRay(Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 c = transform.position;
			float x = c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect;
			float y = c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize;
			return new Ray(new Vector3(x, y, c.z), Vector3.forward);
		}
	}

	// A box collider: center and size around the object's position.
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Vector3 min = transform.position + center - size * 0.5f, max = transform.position + center + size * 0.5f;
			float t0 = 0f, t1 = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < min[i] || o > max[i]) return false;
					continue;
				}
				float a = (min[i] - o) / d, b = (max[i] - o) / d;
				if (a > b) { float s = a; a = b; b = s; }
				t0 = Math.Max(t0, a);
				t1 = Math.Min(t1, b);
				if (t0 > t1) return false;
			}
			hit.point = ray.origin + ray.direction * t0;
			return true;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		public int priority = 128;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }	// no clip, no sound
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
		public float lowpassResonaceQ = 1f;	// Unity 4's spelling
	}

	public class Texture : Object
	{
		public float mipMapBias;
	}

	public class Material : Object
	{
		public int renderQueue;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
	}

	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
	}

	// Fetches file:// and http:// addresses; isDone once the text (or an error) is in.
	public class WWW
	{
		readonly Task<string> task;
		public readonly string url;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				try { task = Task.FromResult(File.ReadAllText(new Uri(url).LocalPath)); }
				catch (Exception e) { task = Task.FromException<string>(e); }
			}
			else
			{
				task = Task.Run(async () => { using (var h = new HttpClient()) return await h.GetStringAsync(url); });
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted ? task.Exception.GetBaseException().Message : null; } }
		public string text { get { return task.IsCompletedSuccessfully ? task.Result : string.Empty; } }
	}
}
