// Stand-in for Unity's built-in components and assets: Renderer, Material, Texture, TextAsset, audio,
// LineRenderer, colliders, Rigidbody, Camera (one orthographic rule, used both ways) and Physics.Raycast
// (the nearest active collider whose box holds the ray's x,y). Art is blank.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		/// <summary>
		/// Every texture here is 64 by 64 unless set; Unity reports the image's real size.
		/// </summary>
		public int width { get; set; } = 64;
		public int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
		/// <summary>Blank art is opaque white.</summary>
		public Color GetPixel(int x, int y) { return new Color(1, 1, 1, 1); }
	}

	public class TextAsset : Object
	{
		internal string text = "";

		public override string ToString() { return text; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Color color { get; set; } = new Color(1, 1, 1, 1);

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset { get; set; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public class Renderer : Component
	{
		Material _material;

		public Material material
		{
			// A renderer without a material gets a blank one named after its object; Unity returns
			// a copy of the shared material.
			get { return _material ?? (_material = new Material { name = gameObject.name }); }
			set { _material = value; }
		}
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] points = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref points, count); }

		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}

	public class GUIText : Component
	{
		public string text { get; set; }
	}

	public class AudioClip : Object
	{
	}

	/// <summary>There is no sound device: playing is a no-op.</summary>
	public class AudioSource : Component
	{
		public void Play() { }

		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class Collider : Component
	{
		internal virtual bool Holds(float x, float y) { return false; }

		internal virtual bool Overlaps(Collider other) { return false; }
	}

	public class BoxCollider : Collider
	{
		/// <summary>A field, so Instantiate copies it as Unity copies a collider's serialized size.</summary>
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>
		/// Unlike Unity's oriented 3D box, this ignores the center offset, rotation and depth,
		/// giving a flat x,y rectangle.
		/// </summary>
		void Extent(out float x0, out float y0, out float x1, out float y1)
		{
			Vector3 p = transform.position;
			Vector3 s = transform.lossyScale;
			float hw = Math.Abs(size.x * s.x) / 2, hh = Math.Abs(size.y * s.y) / 2;
			x0 = p.x - hw; x1 = p.x + hw; y0 = p.y - hh; y1 = p.y + hh;
		}

		internal override bool Holds(float x, float y)
		{
			float x0, y0, x1, y1;
			Extent(out x0, out y0, out x1, out y1);
			return x1 > x0 && y1 > y0 && x >= x0 && x <= x1 && y >= y0 && y <= y1;
		}

		internal override bool Overlaps(Collider other)
		{
			BoxCollider b = other as BoxCollider;
			if (b == null) return false;
			float ax0, ay0, ax1, ay1, bx0, by0, bx1, by1;
			Extent(out ax0, out ay0, out ax1, out ay1);
			b.Extent(out bx0, out by0, out bx1, out by1);
			return ax0 <= bx1 && bx0 <= ax1 && ay0 <= by1 && by0 <= ay1;
		}
	}

	public class Rigidbody : Component
	{
		internal Vector3 velocity;
		internal bool sleeping;

		public bool useGravity { get; set; } = true;

		/// <summary>A force applied to a unit mass over one physics step (Unity's default fixed timestep, 0.02 s).</summary>
		public void AddForce(Vector3 force)
		{
			sleeping = false;
			velocity = velocity + force * 0.02f;
		}

		public void Sleep()
		{
			sleeping = true;
			velocity = new Vector3(0, 0, 0);
		}
	}

	public sealed class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			// Direction and length are unused, unlike Unity: any collider under the origin's x,y
			// is hit, with only the collider filled in.
			RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, float.MaxValue);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		/// <summary>Every active collider whose box holds the ray's x,y, nearest (smallest z) first.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			List<Collider> hits = new List<Collider>();
			foreach (GameObject g in StandIn.Engine.SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (c is Collider col && !c.destroyPending && col.Holds(origin.x, origin.y)) hits.Add(col);
			}
			hits.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
			return hits.ConvertAll(c => new RaycastHit { hit = c }).ToArray();
		}
	}

	/// <summary>An orthographic camera: half a world unit per screen pixel, the screen's centre on the camera's x,y.</summary>
	public class Camera : Behaviour
	{
		internal const float UnitsPerPixel = 0.5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in StandIn.Engine.SceneObjects())
				{
					if (!g.activeInHierarchy) continue;
					Camera c = (Camera)g.FindComponent(typeof(Camera));
					if (c != null) return c;
				}
				// With no camera in the scene a new one is made here; Unity's Camera.main gives
				// null.
				return new GameObject("Main Camera").AddComponent<Camera>();
			}
		}

		public static Camera mainCamera { get { return main; } }

		public float GetScreenWidth() { return Screen.width; }

		public float GetScreenHeight() { return Screen.height; }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, 0, 1));
		}
	}
}
