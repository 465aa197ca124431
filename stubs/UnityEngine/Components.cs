// Stand-in for the game engine's components (UnityEngine: Renderer, Material, Mesh, TextMesh, sound,
// particles, Light, Camera, Collider2D, Physics2D). Nothing is drawn or heard: each keeps the state
// it is told, so that the start and the tests can read it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material = new Material ();

		public Bounds bounds { get { return transform.box; } }

		// Each renderer has its own copy of its material.
		internal override Component Clone ()
		{
			Renderer r = (Renderer) base.Clone ();
			r.material = new Material (material);
			return r;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Sprite
	{
	}

	public class Material
	{
		public Color color = new Color (1, 1, 1, 1);
		public Vector2 mainTextureScale = new Vector2 (1, 1), mainTextureOffset;

		public Material ()
		{
		}
		public Material (Material source)
		{
			color = source.color;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
		}
		// The scripts name only the main texture.
		public void SetTextureScale (string property_name, Vector2 scale)
		{
			mainTextureScale = scale;
		}
		public void SetTextureOffset (string property_name, Vector2 offset)
		{
			mainTextureOffset = offset;
		}
	}

	public class Mesh
	{
		public Vector3[] vertices, normals;
		public int[] triangles;
		public Vector2[] uv;

		public void Clear ()
		{
			vertices = normals = null;
			triangles = null;
			uv = null;
		}
		// Nothing is drawn, so there is nothing to recalculate or optimise.
		public void RecalculateNormals () { }
		public void RecalculateBounds () { }
		public void Optimize () { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = new Color (1, 1, 1, 1);
	}

	public class ParticleEmitter : Component
	{
		public int emitted;

		public void Emit (int count)
		{
			emitted += count;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public string state;

		public void Play (string state_name)
		{
			state = state_name;
		}
	}

	public class AudioClip
	{
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public int one_shots;

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void PlayOneShot (AudioClip clip) { one_shots++; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Camera : Behaviour
	{
		// The camera of the active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
						return go.GetComponent<Camera> ();
				return null;
			}
		}
	}

	// Its box is the renderer's: round the world position, sized by the world scale.
	public class Collider2D : Behaviour
	{
	}

	public static class Physics2D
	{
		// The enabled colliders of active objects whose box meets the area between the two corners.
		public static Collider2D[] OverlapAreaAll (Vector2 a, Vector2 b)
		{
			float min_x = System.Math.Min (a.x, b.x), max_x = System.Math.Max (a.x, b.x);
			float min_y = System.Math.Min (a.y, b.y), max_y = System.Math.Max (a.y, b.y);
			List<Collider2D> found = new List<Collider2D> ();
			foreach (GameObject go in Engine.objects)
			{
				Collider2D c = go.GetComponent<Collider2D> ();
				if (c is null || ! c.enabled || ! go.activeInHierarchy)
					continue;
				Bounds box = go.transform.box;
				if (box.min.x <= max_x && box.max.x >= min_x && box.min.y <= max_y && box.max.y >= min_y)
					found.Add (c);
			}
			return found.ToArray ();
		}
	}
}
