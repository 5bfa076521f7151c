// Stand-in for the Unity engine's player loop: frames, coroutines, messages by name, moving
// bodies and box-overlap collisions. Step, Run and Reset are stand-in only: the host (example/ or a
// test) calls them where Unity would run the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeAt;
			public int frame;
			public bool done;
		}

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static int frame;

		public static void Step()
		{
			frame++;
			Time.time = frame * Time.deltaTime;
			// Start is called once per component, as tracked in started. No Awake or OnEnable is
			// ever called in this stub, unlike Unity, which calls Awake as soon as a component is
			// added.
			Each(b => { if (started.Add(b)) Call(b, "Start", null); });
			Each(b => Call(b, "FixedUpdate", null));
			foreach (Rigidbody body in Live<Rigidbody>())
				if (!body.isKinematic) body.position += body.velocity * Time.deltaTime;
			Collide();
			Each(b => Call(b, "Update", null));
			foreach (Routine r in routines.ToList())
				if (!r.done && r.frame < frame && Time.time + 0.0001f >= r.wakeAt) Resume(r);
			routines.RemoveAll(r => r.done);
			Each(b => Call(b, "LateUpdate", null));
			// Only GameObjects are removed here. Destroy on a component leaves it in place in this
			// stub, whereas Unity removes the component at the end of the frame.
			foreach (GameObject g in pendingDestroy.OfType<GameObject>().ToList()) Remove(g);
			pendingDestroy.Clear();
		}

		public static void Run(float seconds)
		{
			for (float end = Time.time + seconds; Time.time + 0.0001f < end;) Step();
		}

		// A new scene: every object goes; PlayerPrefs stay, as across Unity's scene loads.
		public static void Reset()
		{
			foreach (GameObject g in scene) g.destroyed = true;
			scene.Clear();
			routines.Clear();
			started.Clear();
			touching.Clear();
			pendingDestroy.Clear();
			Resources.prefabs.Clear();
			Input.axes.Clear();
			Input.acceleration = default;
			frame = 0;
			Time.time = 0;
			Random.state = new System.Random(1);
			Application.requestedLevel = null;
		}

		static void Each(Action<MonoBehaviour> action)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (b.enabled && b.gameObject.activeInHierarchy) action(b);
		}

		static List<T> Live<T>() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

		static void Collide()
		{
			List<Collider> colliders = Live<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null || !Overlap(a.transform, b.transform)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					// Only OnCollisionEnter is sent, once when a pair starts to overlap. Unity
					// also sends OnCollisionStay and OnCollisionExit, which never come here.
					Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject }, false, false);
					Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject }, false, false);
				}
			touching = now;
		}

		// Boxes of position ± |localScale| / 2 in the game's plane.
		static bool Overlap(Transform a, Transform b)
		{
			// z, rotation and the parents' scale are ignored, unlike Unity's physics, which uses
			// each collider's shape in world space.
			Vector3 pa = a.position, pb = b.position, sa = a.localScale, sb = b.localScale;
			return Math.Abs(pa.x - pb.x) * 2 < Math.Abs(sa.x) + Math.Abs(sb.x) && Math.Abs(pa.y - pb.y) * 2 < Math.Abs(sa.y) + Math.Abs(sb.y);
		}

		internal static void Send(GameObject target, string name, object arg, bool broadcast, bool log = true)
		{
			bool received = false;
			foreach (GameObject g in (broadcast ? Tree(target) : new[] { target }).ToList())
				foreach (Component c in g.components.ToList())
					received |= Call(c, name, arg);
			if (!received && log) Debug.Log((broadcast ? "BroadcastMessage " : "SendMessage ") + name + " has no receiver!");
		}

		static IEnumerable<GameObject> Tree(GameObject g) =>
			new[] { g }.Concat(g.transform.children.Where(t => t.gameObject.activeSelf).SelectMany(t => Tree(t.gameObject)));

		// Calls the method of that name, public or not; a number is converted to the parameter's type
		// and a returned IEnumerator runs as a coroutine.
		static bool Call(Component c, string name, object arg)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
				methods[(type, name)] = m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg is IConvertible && ps[0].ParameterType.IsPrimitive ? Convert.ChangeType(arg, ps[0].ParameterType) : arg };
			if (m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) StartCoroutine((MonoBehaviour)c, e);
			return true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
		}

		static void Resume(Routine r)
		{
			if (!r.owner.gameObject.activeInHierarchy || r.owner.gameObject.destroyed || !r.body.MoveNext())
			{
				r.done = true;
				return;
			}
			r.frame = frame;
			r.wakeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines)
				if (r.owner == owner) r.done = true;
		}

		internal static void StopInactive()
		{
			foreach (Routine r in routines)
				if (!r.owner.gameObject.activeInHierarchy) r.done = true;
		}

		static void Remove(GameObject g)
		{
			foreach (Transform child in g.transform) Remove(child.gameObject);
			g.destroyed = true;
			scene.Remove(g);
			g.transform.parentTransform?.children.Remove(g.transform);
			foreach (Routine r in routines)
				if (r.owner.gameObject == g) r.done = true;
		}

		internal static void TakeOut(GameObject g)
		{
			foreach (Transform child in g.transform) TakeOut(child.gameObject);
			scene.Remove(g);
		}

		internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag };
			if (!source.activeSelf) copy.SetActive(false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				var k = (Component)c.Copy();
				k.gameObject = copy;
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in source.transform) Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		// Fields that point inside the copied object point at the copy, as Unity's Instantiate does.
		internal static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
		}
	}
}
