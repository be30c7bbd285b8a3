// Stand-in for Unity's engine (UnityEngine): Object and Component (lifetime, lookup, cloning). Plain working replacement, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string mName = "";
		internal bool destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : mName; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else mName = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj, float t = 0f) { if ((object)obj != null) Engine.destroys.Add(new KeyValuePair<Object, double>(obj, Engine.time + t)); }
		public static void DestroyObject(Object obj) { Destroy(obj); }

		/// <summary>
		/// The cast throws for a Component, unlike Unity, which also accepts a component and keeps
		/// its GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).transform.root.gameObject.kept = true; }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindAll(type, true);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		/// The array's runtime type is type[], so `as X[]` works.
		public static Object[] FindObjectsOfType(Type type) { return FindAll(type, false); }

		static Object[] FindAll(Type type, bool first)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
				if (first && found.Count > 0) break;
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}

		internal Object Copy() { Object o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

		/// Clones a whole GameObject hierarchy: each component is copied field by field, then every
		/// reference (also inside arrays and lists) to an object of the source hierarchy is re-pointed
		/// to its clone. The clone's Awake/OnEnable run here when it is active; Start runs later.
		public static Object Instantiate(Object original)
		{
			// This stub clones only GameObjects and throws an InvalidCastException for any other
			// Object, unlike Unity, which also clones components and assets.
			GameObject src = (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			CloneTree(src, map);
			foreach (object clone in new List<object>(map.Values)) Remap(clone, map);
			GameObject root = (GameObject)map[src];
			root.transform.mParent = null;
			root.transform.localPosition = src.transform.position;
			root.name = src.name + "(Clone)";
			if (root.activeInHierarchy) Engine.Activate(root);
			return root;
		}

		static void CloneTree(GameObject go, Dictionary<object, object> map)
		{
			GameObject copy = (GameObject)go.Copy();
			copy.kept = copy.asset = false;
			map[go] = copy;
			Engine.objects.Add(copy);
			foreach (Component c in go.components)
			{
				// MemberwiseClone copies every field, private and non-serialized ones included,
				// and leaves other reference-typed objects shared; Unity's Instantiate copies only
				// serialized fields.
				Component cc = (Component)c.Copy();
				cc.Cloned();
				map[c] = cc;
			}
			foreach (Transform t in go.transform.children) CloneTree(t.gameObject, map);
		}

		static Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		static void Remap(object o, Dictionary<object, object> map)
		{
			List<FieldInfo> fields;
			if (!fieldCache.TryGetValue(o.GetType(), out fields))
			{
				fields = new List<FieldInfo>();
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.FieldType.IsValueType) fields.Add(f);
				fieldCache[o.GetType()] = fields;
			}
			foreach (FieldInfo f in fields)
			{
				object v = f.GetValue(o), nv = v, m;
				if (v == null) continue;
				if (v is Object) { if (map.TryGetValue(v, out m)) nv = m; }
				else if (v is Array && ((Array)v).Rank == 1)
				{
					Array a = (Array)((Array)v).Clone();
					for (int i = 0; i < a.Length; i++) { object e = a.GetValue(i); if (e != null && map.TryGetValue(e, out m)) a.SetValue(m, i); }
					nv = a;
				}
				else if (v is IList && v.GetType().GetConstructor(Type.EmptyTypes) != null)
				{
					IList l = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in (IList)v) l.Add(e != null && map.TryGetValue(e, out m) ? m : e);
					nv = l;
				}
				if (nv != v) f.SetValue(o, nv);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public Renderer renderer { get { return mGameObject.renderer; } }
		public AudioSource audio { get { return mGameObject.audio; } }
		public Collider collider { get { return mGameObject.collider; } }
		public Camera camera { get { return mGameObject.camera; } }

		internal virtual void Cloned() { }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }

		public void SendMessage(string method) { mGameObject.SendMessage(method); }
		public void SendMessage(string method, object value) { mGameObject.SendMessage(method, value); }
		public void SendMessage(string method, SendMessageOptions options) { mGameObject.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { mGameObject.SendMessage(method, value, options); }
		public void BroadcastMessage(string method, SendMessageOptions options) { mGameObject.BroadcastMessage(method, options); }
	}
}
