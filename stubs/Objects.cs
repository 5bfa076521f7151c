// Stand-in for the Unity engine (UnityEngine): its objects, components and transform hierarchy,
// written from the game's scripts' calls alone. No renderer; the frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Engine.Clone(original as GameObject ?? ((Component)original).gameObject, null, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in map.Values.OfType<Component>())
				Engine.Remap(c, map);
			return map[original];
		}

		// The object goes at the end of the frame, as in Unity.
		public static void Destroy(Object obj) => Engine.pendingDestroy.Add(obj);

		internal Object Copy() => (Object)MemberwiseClone();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (!value) Engine.StopInactive();
		}

		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();
		public void SendMessage(string methodName, object value = null) => Engine.Send(this, methodName, value, false);
		public void BroadcastMessage(string methodName, object parameter = null) => Engine.Send(this, methodName, parameter, true);

		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public void BroadcastMessage(string methodName, object parameter = null) => gameObject.BroadcastMessage(methodName, parameter);
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPosition;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		// A child's position is its parent's position plus its own offset.
		public Vector3 position
		{
			// Parent rotation and scale play no part here, unlike Unity, where a child's offset is
			// rotated and scaled by its parents.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 kept = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = kept;
			}
		}

		public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
		public void Rotate(Vector3 axis, float angle) => Rotate(axis * angle);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this);
		public static void print(object message) => Debug.Log(message);
	}

	public class Collider : Behaviour { }
	public class Collider2D : Behaviour { }
	public class Renderer : Behaviour { }
	public class SpriteRenderer : Renderer { }
	public class Animator : Behaviour { }

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play only sets isPlaying, and nothing clears it, unlike Unity, where it turns false when
		/// a clip that doesn't loop ends; pitch is ignored.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool freezeRotation;

		public Vector3 position
		{
			get => transform.position;
			set => transform.position = value;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics2D
	{
		// No 2D colliders exist in the stand-in, so nothing is ever found.
		public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask) => null;
	}

	public struct LayerMask { }

	public class HideInInspectorAttribute : Attribute { }
}
