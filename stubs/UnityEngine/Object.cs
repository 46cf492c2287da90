// Stand-in for Unity's Object and its attributes (UnityEngine), written for this game's scripts.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped, while Unity's attribute keeps it to list the script in the Add
		/// Component menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}

	public class Object
	{
		string objectName;
		internal bool destroyed;

		// A component's name is its object's name.
		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.name : objectName; }
			set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.name = value; else objectName = value; }
		}

		/// <summary>
		/// Gives the bare name, where Unity's ToString adds the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		// As in Unity, a destroyed object equals null.
		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Scene.Destroy(obj, t); }

		public static Object Instantiate(Object original) { return Scene.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Scene.Clone(original, true, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			return all.Length > 0 ? (T)all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type) { return Scene.Collect(type, false); }
	}
}
