// Stand-in for Unity's engine (UnityEngine): GameObject (components, activation, lookup, messages). Plain working replacement, not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform mTransform;
		internal bool mActive = true, kept, asset;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			components.Add(mTransform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy
		{
			get { return mActive && !asset && !destroyed && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy); }
		}

		/// OnEnable runs on each activation, for this object and its active descendants.
		public void SetActive(bool value)
		{
			if (mActive == value) return;
			bool was = activeInHierarchy;
			mActive = value;
			if (!was && activeInHierarchy) Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// Awake runs at once when the object is active in the hierarchy, then OnEnable.
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return mTransform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && activeInHierarchy) Engine.Wake(b);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		/// By class name.
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}
		public T GetComponentInChildren<T>()
		{
			T[] a = GetComponentsInChildren<T>();
			return a.Length > 0 ? a[0] : default(T);
		}
		/// This object's and its active descendants'.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> l = new List<T>();
			Collect(this, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> l)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T) l.Add((T)(object)c);
			foreach (Transform t in go.mTransform.children) Collect(t.gameObject, l);
		}

		public void SendMessage(string method) { Engine.Send(this, method, Engine.NoArg, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string method, object value) { Engine.Send(this, method, value, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string method, SendMessageOptions options) { Engine.Send(this, method, Engine.NoArg, options, false); }
		public void SendMessage(string method, object value, SendMessageOptions options) { Engine.Send(this, method, value, options, false); }
		public void BroadcastMessage(string method, SendMessageOptions options) { Engine.Send(this, method, Engine.NoArg, options, true); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options) { Engine.Send(this, method, value, options, true); }

		/// Active objects only, by name.
		public static GameObject Find(string name)
		{
			// Only a whole name matches in this stub, so a path such as "Parent/Child" never finds
			// anything, unlike Unity's GameObject.Find, which also accepts hierarchy paths
			// separated by slashes.
			foreach (GameObject go in Engine.objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws a
			// UnityException for an undefined tag.
			foreach (GameObject go in Engine.objects) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
