// Stand-in for Unity's GameObject (UnityEngine), written for this game's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene, active = true;
		readonly Transform t;

		public string tag = "Untagged";

		// `new GameObject(name)` is in the scene and active; views loaded by Resources are not (inScene false).
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool scene)
		{
			this.name = name;
			t = new Transform();
			Scene.Attach(this, t);
			if (scene) {
				Scene.Enter(this);
			}
		}

		public Transform transform { get { return t; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && ((object)t.parentT == null || t.parentT.go.activeInHierarchy); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public void SetActive(bool value)
		{
			if (active == value) {
				return;
			}
			bool was = Scene.Live(this);
			active = value;
			Scene.Changed(this, was);
		}

		// By name, or by a path "A/B/C" that ends an active object's hierarchy path.
		public static GameObject Find(string name)
		{
			// Leading slashes are trimmed, so "/A/B" matches A/B at any depth, whereas in Unity a
			// leading slash anchors the path at a root object.
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in Scene.objects) {
				if (Scene.Live(g) && Matches(g.t, parts)) {
					return g;
				}
			}
			return null;
		}

		static bool Matches(Transform t, string[] parts)
		{
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parentT) {
				if ((object)t == null || t.go.name != parts[i]) {
					return false;
				}
			}
			return true;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Scene.Attach(this, c);
			if (Scene.Live(this)) {
				Scene.Wake(c);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return (T[])GetComponentsInChildren(typeof(T), includeInactive);
		}

		internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Gather(type, includeInactive, found);
			Array a = Array.CreateInstance(type, found.Count);
			((System.Collections.ICollection)found).CopyTo(a, 0);
			return (Component[])a;
		}

		void Gather(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy) {
				return;
			}
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					found.Add(c);
				}
			}
			foreach (Transform child in t.children) {
				child.go.Gather(type, includeInactive, found);
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			// Each component is tried whether or not the object is active, whereas Unity sends no
			// messages to inactive objects.
			foreach (Component c in components.ToArray()) {
				if (!c.destroyed) {
					any |= Scene.Call(c, methodName, value, value != null);
				}
			}
			if (!any && options == SendMessageOptions.RequireReceiver) {
				Scene.Error("SendMessage " + methodName + " has no receiver on " + name);
			}
		}
	}
}
