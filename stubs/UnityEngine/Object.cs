// Stand-in for the game engine's object model (UnityEngine: Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour and coroutines), written from what the scripts call. The engine is not
// rebuilt: see ../shared/engine.md and the README.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static Object Instantiate (Object original)
		{
			// Only a GameObject can be copied here, because any other Object fails the cast, while
			// Unity also clones components. The copy also keeps the original's name, where Unity
			// adds "(Clone)" to it.
			GameObject copy = ((GameObject) original).Copy (null);
			// Unity leaves a clone of an inactive object inactive; this stub makes the copy active
			// whatever the original was.
			copy.activeSelf = true;
			copy.Awake_tree ();
			return copy;
		}
		public static void Destroy (Object obj, float t = 0)
		{
			// Destroy and DestroyImmediate take only GameObjects here, since a component fails the
			// cast, while Unity can remove a component on its own.
			Engine.destroys.Add (new KeyValuePair<GameObject, double> ((GameObject) obj, Engine.now + t));
		}
		public static void DestroyImmediate (Object obj)
		{
			((GameObject) obj).Remove ();
		}
		// A destroyed object equals null, as on the engine.
		public static bool operator == (Object a, Object b)
		{
			bool a_null = a is null || a.destroyed, b_null = b is null || b.destroyed;
			return a_null || b_null ? a_null && b_null : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b)
		{
			return ! (a == b);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; } = true;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			Attach (transform);
			Engine.objects.Add (this);
		}
		public bool activeInHierarchy
		{
			get { return activeSelf && ! destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Unlike Unity, no OnEnable or OnDisable messages are sent: activation only runs Awake
		/// where it has not run yet, and deactivation only stops coroutines.
		/// </summary>
		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (! was && activeInHierarchy)
				Awake_tree ();
			else if (was && ! activeInHierarchy)
				foreach (GameObject go in Tree ())
					foreach (Component c in go.components)
						if (c is MonoBehaviour b)
							b.StopAllCoroutines ();
		}
		public T GetComponent<T> () where T : Component
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return null;
		}
		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T ();
			Attach (c);
			// Unity also sends OnEnable to a component added to an active object; this stub only
			// runs Awake.
			if (activeInHierarchy && c is MonoBehaviour b)
				b.Awake_once ();
			return c;
		}
		// Calls the method of that name on every MonoBehaviour of an active object.
		public void SendMessage (string method_name, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (! activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour b && Engine.Call (b, method_name, value))
					received = true;
			if (! received && options == SendMessageOptions.RequireReceiver)
				System.Console.Error.WriteLine ("SendMessage " + method_name + " has no receiver!");
		}
		// An active object by name, or by a path from a root object such as "Menu/Play".
		public static GameObject Find (string name)
		{
			string[] path = name.Split (new[] {'/'}, 2);
			foreach (GameObject go in Engine.objects.ToArray ())
				if (go.name == path [0] && go.activeInHierarchy && (path.Length == 1 || go.transform.parent is null))
				{
					Transform t = path.Length == 1 ? go.transform : go.transform.FindChild (path [1]);
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
			return null;
		}

		internal void Attach (Component c)
		{
			c.gameObject = this;
			components.Add (c);
		}
		// This object and all below it, parents first.
		internal List<GameObject> Tree ()
		{
			List<GameObject> list = new List<GameObject> { this };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list [i].transform.children)
					list.Add (child.gameObject);
			return list;
		}
		internal void Awake_tree ()
		{
			foreach (GameObject go in Tree ())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray ())
						if (c is MonoBehaviour b)
							b.Awake_once ();
		}
		internal GameObject Copy (Transform parent)
		{
			GameObject copy = new GameObject (name) { tag = tag, activeSelf = activeSelf };
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.rotation = transform.rotation;
			copy.transform.Set_parent (parent);
			foreach (Component c in components)
				if (! (c is Transform))
					copy.Attach (c.Clone ());
			foreach (Transform child in transform.children)
				child.gameObject.Copy (copy.transform);
			return copy;
		}
		internal void Remove ()
		{
			foreach (GameObject go in Tree ())
			{
				go.destroyed = true;
				Engine.objects.Remove (go);
				foreach (Component c in go.components)
				{
					c.destroyed = true;
					if (c is MonoBehaviour b)
						b.StopAllCoroutines ();
				}
			}
			transform.Set_parent (null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Light light { get { return GetComponent<Light> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
		public T GetComponentInChildren<T> () where T : Component
		{
			foreach (GameObject go in gameObject.Tree ())
				if (go.activeInHierarchy && go.GetComponent<T> () is T c)
					return c;
			return null;
		}
		public void SendMessage (string method_name, object value = null)
		{
			gameObject.SendMessage (method_name, value);
		}
		public void SendMessage (string method_name, SendMessageOptions options)
		{
			gameObject.SendMessage (method_name, null, options);
		}
		internal virtual Component Clone ()
		{
			return (Component) MemberwiseClone ();
		}
	}

	// Positions are world positions: the parents' positions and scales applied to localPosition.
	// Rotation is kept per object and does not carry to children.
	public class Transform : Component
	{
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		Transform _parent;
		internal List<Transform> children = new List<Transform> ();

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				Set_parent (value);
				position = world;
			}
		}
		public Vector3 position
		{
			get { return _parent is null ? localPosition : _parent.position + Scaled (localPosition, _parent.lossy_scale, false); }
			set { localPosition = _parent is null ? value : Scaled (value - _parent.position, _parent.lossy_scale, true); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// A child by name, or by a path such as "Panel/Tab1"; inactive children are found too.
		public Transform FindChild (string name)
		{
			string[] path = name.Split (new[] {'/'}, 2);
			foreach (Transform child in children)
				if (child.name == path [0])
					return path.Length == 1 ? child : child.FindChild (path [1]);
			return null;
		}
		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis (angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		internal Vector3 lossy_scale
		{
			get { return _parent is null ? localScale : Scaled (localScale, _parent.lossy_scale, false); }
		}
		// The box of a renderer or collider: round the world position, sized by the world scale.
		internal Bounds box
		{
			get
			{
				Vector3 s = lossy_scale;
				return new Bounds (position, new Vector3 (Mathf.Abs (s.x), Mathf.Abs (s.y), Mathf.Abs (s.z)));
			}
		}
		internal void Set_parent (Transform value)
		{
			if (_parent is object)
				_parent.children.Remove (this);
			_parent = value;
			if (value is object)
				value.children.Add (this);
		}
		static Vector3 Scaled (Vector3 v, Vector3 s, bool divide)
		{
			if (! divide)
				return new Vector3 (v.x * s.x, v.y * s.y, v.z * s.z);
			return new Vector3 (s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Routine> routines = new List<Routine> ();

		// Runs the routine at once up to its first yield.
		public void StartCoroutine (IEnumerator routine)
		{
			Routine r = new Routine { owner = this, body = routine };
			routines.Add (r);
			r.Step ();
		}
		// Stops every routine of this behaviour, the running one too.
		public void StopAllCoroutines ()
		{
			foreach (Routine r in routines)
				r.stopped = true;
			routines.Clear ();
		}

		internal void Awake_once ()
		{
			if (awoken)
				return;
			awoken = true;
			Engine.Call (this, "Awake");
		}
		internal override Component Clone ()
		{
			MonoBehaviour b = (MonoBehaviour) base.Clone ();
			b.awoken = b.started = false;
			b.routines = new List<Routine> ();
			return b;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForFixedUpdate
	{
	}

	internal class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal bool stopped;
		object wait;
		long frame, fixed_step;
		double until;

		internal void Step ()
		{
			bool more;
			try
			{
				more = body.MoveNext ();
			}
			catch (System.Exception e)
			{
				Engine.Error (e);
				more = false;
			}
			if (! more || stopped)
			{
				stopped = true;
				owner.routines.Remove (this);
				return;
			}
			wait = body.Current;
			frame = Engine.frame;
			fixed_step = Engine.fixed_step;
			if (wait is WaitForSeconds w)
				until = Engine.now + w.seconds;
		}
		// WaitForFixedUpdate resumes after the next fixed step; the others in the frame's routine pass.
		internal bool Due (bool in_fixed)
		{
			if (wait is WaitForFixedUpdate)
				return in_fixed && Engine.fixed_step > fixed_step;
			if (in_fixed)
				return false;
			if (wait is WaitForSeconds)
				return Engine.now >= until - 1e-9;
			return Engine.frame > frame;
		}
	}
}
