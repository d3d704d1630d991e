// Stand-in for Unity (the host, absent here): objects, components, the scene tree and Instantiate/Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object x, Object y) { return IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y); }
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Copies a GameObject (or a component's GameObject) with its children and components;
		/// references inside the copied tree point at the copies.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject src = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, null, map);
			foreach (var kv in map)
				if (kv.Value is Component c) Repoint(c, map);
			copy.name = src.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			StandIn.roots.Add(copy);
			return (T)(object)(original is GameObject ? copy : map[original]);
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false);
			go.active = src.active;
			go.blank = src.blank;
			map[src] = go;
			foreach (Component c in src.components)
			{
				Component cc = c.CloneComponent(go);
				map[c] = cc;
				if (cc is Transform t) go.transformRef = t;
			}
			go.transformRef.parent = parent;
			go.transformRef.children = new List<Transform>();
			parent?.children.Add(go.transformRef);
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, go.transformRef, map);
			return go;
		}

		static void Repoint(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
					else if (v is Object[] arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						var na = (Object[])arr.Clone();
						for (int i = 0; i < na.Length; i++)
							if (na[i] != null && map.TryGetValue(na[i], out Object m)) na[i] = m;
						f.SetValue(c, na);
					}
				}
		}

		/// <summary>Removes the object from the scene (a component: from its GameObject).</summary>
		public static void Destroy(Object obj)
		{
			// Destroy takes effect at once: the object compares equal to null and leaves the scene
			// and its parent's children right away, unlike Unity, which destroys it at the end of
			// the frame.
			if (ReferenceEquals(obj, null)) return;
			if (obj is GameObject go)
			{
				go.MarkDestroyed();
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				StandIn.roots.Remove(go);
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		internal Component CloneComponent(GameObject newOwner)
		{
			// Copies every field, private ones included, and shares lists and other reference
			// values with the original, whereas Unity copies a component through serialization.
			var c = (Component)MemberwiseClone();
			c.owner = newOwner;
			if (c is Behaviour b) b.started = false;
			if (c is UI.Button btn) { var e = new UI.Button.ButtonClickedEvent(); btn.onClick.CopyListenersTo(e); btn.onClick = e; }
			if (c is Renderer r) r.material = new Material { color = r.material.color, mainTexture = r.material.mainTexture };
			newOwner.components.Add(c);
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform transformRef;
		internal bool active = true;
		/// <summary>An object the host built without a scene file: it gets the components and children that the
		/// code asks it for (see StandIn.NewBlank).</summary>
		internal bool blank;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform)
			{
				transformRef = new Transform();
				transformRef.owner = this;
				components.Add(transformRef);
				StandIn.roots.Add(this);
			}
		}

		public Transform transform { get { return transformRef; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>When the object was last shown: objects shown earlier update first (see StandIn.RunFrame).</summary>
		internal long shownAt;
		static long shows;

		public void SetActive(bool value)
		{
			// Only records the order of showing; no OnEnable or OnDisable is sent, unlike Unity.
			if (value && !active) shownAt = ++shows;
			active = value;
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			// No Awake or OnEnable runs here, unlike Unity; Start comes on the next
			// StandIn.RunFrame.
			var c = (Component)Activator.CreateInstance(componentType);
			c.owner = this;
			if (c is RectTransform rt)
			{
				// A RectTransform takes the place of the plain Transform, keeping its place in the tree.
				Transform old = transformRef;
				rt.parent = old.parent; rt.children = old.children; rt.localPosition = old.localPosition; rt.localScale = old.localScale;
				foreach (Transform ch in rt.children) ch.parent = rt;
				if (old.parent != null) old.parent.children[old.parent.children.IndexOf(old)] = rt;
				components.Remove(old);
				transformRef = rt;
			}
			components.Add(c);
			return c;
		}

		/// <summary>The first component of type T or of a subclass of T; null when there is none.</summary>
		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return typeof(Component).IsAssignableFrom(typeof(T)) ? (T)(object)GetComponent(typeof(T)) : default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			// A blank object gets a new component of the requested type instead of the null that
			// Unity would return.
			return blank && !type.IsAbstract ? StandIn.Supply(this, type) : null;
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform ch in transform.children) ch.gameObject.MarkDestroyed();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			// Parent offsets are only added, and the parent's rotation and scale are ignored,
			// unlike Unity's full transform.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public void SetParent(Transform p)
		{
			if (parent != null) parent.children.Remove(this);
			else StandIn.roots.Remove(gameObject);
			parent = p;
			if (p != null) p.children.Add(this);
			else StandIn.roots.Add(gameObject);
		}

		/// <summary>A child by name; "a/b" goes down a path.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = t.children.Find(c => c.gameObject.name == part);
				// Under a blank object a missing child is created, where Unity's Find returns
				// null.
				if (next == null && t.gameObject.blank) next = StandIn.NewBlank(part, t).transform;
				if (next == null) return null;
				t = next;
			}
			return t;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
}
