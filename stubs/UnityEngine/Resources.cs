// Stand-in for Unity's Resources and asset types (Texture, Texture2D, Material) (UnityEngine), written for this game's scripts: prefabs are JSON view files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	// Blank placeholders: the art is not in the project.
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
	}

	public static class Resources
	{
		// Loaded views ("view:" + path) and placeholders (type name + ":" + path), one per path.
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// A GameObject (or a component of it) is the view Resources/<path>.json, null without one; anything else a placeholder.
		internal static Object Load(string path, Type type)
		{
			bool view = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (view || type == typeof(Object)) {
				GameObject g = View(path);
				if (g != null) {
					return type == typeof(GameObject) || type == typeof(Object) ? g : g.GetComponent(type);
				}
				if (view) {
					return null;
				}
			}
			// Any other type, and a plain Object path with no view file, gets a blank instance
			// named after the last path segment and cached per type and path, even when no such
			// asset exists, whereas Unity's Resources.Load returns null for a missing path.
			if (type == typeof(Object) || type == typeof(Texture)) {
				type = typeof(Texture2D);
			}
			Object asset;
			if (!assets.TryGetValue(type.Name + ":" + path, out asset)) {
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
				assets[type.Name + ":" + path] = asset;
			}
			return asset;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Scene.Collect(type, true); }
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])Scene.Collect(typeof(T), true); }
		/// <summary>
		/// Both do nothing here, whereas Unity's versions release the given asset or all
		/// unreferenced assets.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		public static void UnloadUnusedAssets() { }

		static GameObject View(string path)
		{
			Object cached;
			if (assets.TryGetValue("view:" + path, out cached)) {
				return (GameObject)cached;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) {
				return null;
			}
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options)) {
				try {
					List<KeyValuePair<Component, JsonElement>> wiring = new List<KeyValuePair<Component, JsonElement>>();
					GameObject root = Build(doc.RootElement, null, path.Substring(path.LastIndexOf('/') + 1), wiring);
					assets["view:" + path] = root;
					foreach (KeyValuePair<Component, JsonElement> w in wiring) {
						foreach (JsonProperty p in w.Value.EnumerateObject()) {
							if (p.Name != "type") {
								Set(w.Key, p.Name, p.Value, root);
							}
						}
					}
					return root;
				} catch (Exception e) {
					assets.Remove("view:" + path);
					throw new InvalidDataException("view " + path + ": " + e.Message, e);
				}
			}
		}

		static GameObject Build(JsonElement e, Transform parent, string name, List<KeyValuePair<Component, JsonElement>> wiring)
		{
			JsonElement v;
			GameObject g = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : name, false);
			Transform t = g.transform;
			if (e.TryGetProperty("tag", out v)) {
				g.tag = v.GetString();
			}
			if (e.TryGetProperty("active", out v)) {
				g.active = v.GetBoolean();
			}
			if (e.TryGetProperty("position", out v)) {
				t.localPosition = (Vector3)Value(v, typeof(Vector3), null);
			}
			if (e.TryGetProperty("rotation", out v)) {
				t.localRotation = (Quaternion)Value(v, typeof(Quaternion), null);
			}
			if (e.TryGetProperty("scale", out v)) {
				t.localScale = (Vector3)Value(v, typeof(Vector3), null);
			}
			if ((object)parent != null) {
				t.parentT = parent;
				parent.children.Add(t);
			}
			if (e.TryGetProperty("components", out v)) {
				foreach (JsonElement c in v.EnumerateArray()) {
					Type type = FindType(c.GetProperty("type").GetString());
					Component comp = t;
					if (type != typeof(Transform)) {
						comp = (Component)Activator.CreateInstance(type, true);
						Scene.Attach(g, comp);
					}
					wiring.Add(new KeyValuePair<Component, JsonElement>(comp, c));
				}
			}
			if (e.TryGetProperty("children", out v)) {
				foreach (JsonElement c in v.EnumerateArray()) {
					Build(c, t, "GameObject", wiring);
				}
			}
			return g;
		}

		// A component type by name, from any loaded assembly.
		static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) {
				return t;
			}
			Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in all) {
				t = t ?? a.GetType(name) ?? a.GetType("UnityEngine." + name);
			}
			foreach (Assembly a in all) {
				try {
					foreach (Type x in t == null ? a.GetTypes() : Type.EmptyTypes) {
						if (x.Name == name && typeof(Component).IsAssignableFrom(x)) {
							t = x;
						}
					}
				} catch (ReflectionTypeLoadException) {
				}
			}
			if (t == null || !typeof(Component).IsAssignableFrom(t)) {
				throw new TypeLoadException("no component type " + name);
			}
			types[name] = t;
			return t;
		}

		// A field or property by name, public or not.
		static void Set(object target, string name, JsonElement v, GameObject root)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, flags);
				if (f != null) {
					f.SetValue(target, Value(v, f.FieldType, root));
					return;
				}
				PropertyInfo p = t.GetProperty(name, flags);
				if (p != null && p.CanWrite) {
					p.SetValue(target, Value(v, p.PropertyType, root));
					return;
				}
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		static object Value(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) {
				return null;
			}
			if (t == typeof(string)) {
				return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			}
			if (t == typeof(bool)) {
				return v.GetBoolean();
			}
			if (t.IsEnum) {
				return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
			}
			if (t.IsPrimitive) {
				return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
			}
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color)) {
				float[] f = new float[4];
				int n = 0;
				foreach (JsonElement x in v.EnumerateArray()) {
					f[n++] = x.GetSingle();
				}
				if (t == typeof(Vector2)) {
					return new Vector2(f[0], f[1]);
				}
				if (t == typeof(Vector3)) {
					return new Vector3(f[0], f[1], f[2]);
				}
				return t == typeof(Quaternion) ? (object)Quaternion.Euler(f[0], f[1], f[2]) : new Color(f[0], f[1], f[2], n > 3 ? f[3] : 1);
			}
			if (typeof(Object).IsAssignableFrom(t)) {
				return Asset(v.GetString(), t, root);
			}
			bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
			if (t.IsArray || list) {
				Type et = list ? t.GetGenericArguments()[0] : t.GetElementType();
				IList to = list ? (IList)Activator.CreateInstance(t) : Array.CreateInstance(et, v.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in v.EnumerateArray()) {
					if (list) {
						to.Add(Value(x, et, root));
					} else {
						to[i++] = Value(x, et, root);
					}
				}
				return to;
			}
			if (t.Name == "EventDelegate") {
				string method = v.GetProperty("method").GetString();
				foreach (Component c in At(v.GetProperty("target").GetString(), root).components) {
					if (c is MonoBehaviour && Scene.Method(c.GetType(), method, false) != null) {
						return Activator.CreateInstance(t, c, method);
					}
				}
				throw new MissingMethodException(v.GetProperty("target").GetString(), method);
			}
			object o = Activator.CreateInstance(t, true);
			foreach (JsonProperty p in v.EnumerateObject()) {
				Set(o, p.Name, p.Value, root);
			}
			return o;
		}

		// "@Path": another view or a placeholder; otherwise a path inside this view ("" is the root).
		static Object Asset(string s, Type t, GameObject root)
		{
			bool inView = typeof(GameObject) == t || typeof(Component).IsAssignableFrom(t);
			if (s.StartsWith("@") || !inView) {
				Object asset = Load(s.TrimStart('@'), t);
				if (asset == null) {
					throw new FileNotFoundException("no view for " + s);
				}
				return asset;
			}
			GameObject g = At(s, root);
			Object found = t == typeof(GameObject) ? g : g.GetComponent(t);
			if (found == null) {
				throw new MissingMemberException("no " + t.Name + " at " + s);
			}
			return found;
		}

		static GameObject At(string path, GameObject root)
		{
			Transform t = path == "" ? root.transform : Under(root.transform, path.Split('/'), 0);
			if ((object)t == null) {
				throw new ArgumentException("no object at path " + path);
			}
			return t.go;
		}

		// The first object on that path, trying each of same-named siblings (a grid's cells share the prefab's name).
		static Transform Under(Transform t, string[] parts, int i)
		{
			if (i == parts.Length) {
				return t;
			}
			foreach (Transform c in t.children) {
				Transform found = c.go.name == parts[i] ? Under(c, parts, i + 1) : null;
				if ((object)found != null) {
					return found;
				}
			}
			return null;
		}
	}
}
