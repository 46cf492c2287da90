// Stand-in for Unity's scene and player loop (messages, coroutines, Invoke, Destroy, Instantiate), written for this game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Scene
	{
		internal class Pending
		{
			internal Object target;
			internal string method;
			internal float time;
			internal Pending(Object target, string method, float time) { this.target = target; this.method = method; this.time = time; }
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Pending> invokes = new List<Pending>(), doomed = new List<Pending>();
		internal static int frame;
		static bool endPhase;
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static void Reset()
		{
			foreach (GameObject g in objects) {
				g.destroyed = true;
				foreach (Component c in g.components) {
					c.destroyed = true;
					if (c is Behaviour) {
						((Behaviour)c).live = false;
					}
				}
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			frame = 0;
		}

		internal static void Attach(GameObject g, Component c)
		{
			c.go = g;
			g.components.Add(c);
		}

		internal static void Enter(GameObject g)
		{
			g.inScene = true;
			objects.Add(g);
			foreach (Transform child in g.transform.children) {
				Enter(child.go);
			}
		}

		internal static bool Live(GameObject g) { return g.inScene && !g.destroyed && g.activeInHierarchy; }

		internal static void Changed(GameObject g, bool was)
		{
			bool now = Live(g);
			if (was != now) {
				Walk(g, now);
			}
		}

		static void Walk(GameObject g, bool now)
		{
			foreach (Component c in g.components.ToArray()) {
				if (now) {
					Wake(c);
				} else {
					Sleep(c, true);
				}
			}
			foreach (Transform child in g.transform.children.ToArray()) {
				if (child.go.active) {
					Walk(child.go, now);
				}
			}
		}

		// Awake once, then OnEnable when enabled, as the component becomes active.
		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && !m.awoken) {
				m.awoken = true;
				Call(m, "Awake");
			}
			if (b != null && b.on && !b.live && !c.destroyed && Live(c.go)) {
				b.live = true;
				Call(b, "OnEnable");
			}
		}

		internal static void Sleep(Component c, bool stop)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.live) {
				b.live = false;
				Call(b, "OnDisable");
			}
			if (stop && c is MonoBehaviour) {
				StopCoroutines((MonoBehaviour)c, null);
			}
		}

		internal static void Error(Exception e) { Error(e.ToString()); }

		internal static void Error(string text)
		{
			Player.Errors.Add(text);
			Console.Error.WriteLine(text);
		}

		// A script method by name, non-public and inherited too (not the engine's own).
		internal static MethodInfo Method(Type type, string name, bool hasArg)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, hasArg), out found)) {
				return found;
			}
			for (Type t = type; t != null && t.Namespace != "UnityEngine" && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					int n = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethodDefinition && (n == 0 || n == 1 && hasArg) && (found == null || n == 1)) {
						found = m;
					}
				}
			}
			methods[(type, name, hasArg)] = found;
			return found;
		}

		internal static object Invoke(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo m = Method(c.GetType(), name, hasArg);
			if (m == null) {
				throw new MissingMethodException(c.GetType().Name, name);
			}
			return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new object[] { arg } : null, null);
		}

		// A message: false when the component has no such method; what it throws is logged.
		internal static bool Call(Component c, string name, object arg = null, bool hasArg = false)
		{
			if (Method(c.GetType(), name, hasArg) == null) {
				return false;
			}
			try {
				IEnumerator routine = Invoke(c, name, arg, hasArg) as IEnumerator;
				if (routine != null && c is MonoBehaviour) {
					StartCoroutine((MonoBehaviour)c, routine, name);
				}
			} catch (Exception e) {
				Error(e);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try {
				if (!c.routine.MoveNext()) {
					c.done = true;
					return;
				}
			} catch (Exception e) {
				c.done = true;
				Error(e);
				return;
			}
			c.wait = c.routine.Current;
			c.atEnd = c.wait is WaitForEndOfFrame;
			c.frame = c.atEnd && !endPhase ? frame : frame + 1;
			if (c.wait is WaitForSeconds) {
				c.until = Time.time + ((WaitForSeconds)c.wait).seconds;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.atEnd != endPhase || frame < c.frame) {
				return false;
			}
			if (c.wait is WaitForSeconds) {
				return Time.time >= c.until;
			}
			if (c.wait is Coroutine) {
				return ((Coroutine)c.wait).done;
			}
			return !(c.wait is WWW) || ((WWW)c.wait).isDone;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.done && (c.owner.destroyed || (object)c.owner.go == null || !Live(c.owner.go))) {
					c.done = true;
				}
				if (!c.done && Ready(c)) {
					Advance(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines) {
				if (c.owner == owner && (name == null || c.methodName == name)) {
					c.done = true;
				}
			}
		}

		// One frame: Start, FixedUpdate, Update, Invoke and coroutines, LateUpdate, end-of-frame coroutines, Destroy.
		internal static void Frame(float dt)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray()) {
				if (Live(g)) {
					foreach (Component c in g.components) {
						if (c is MonoBehaviour && ((MonoBehaviour)c).live) {
							list.Add((MonoBehaviour)c);
						}
					}
				}
			}
			foreach (MonoBehaviour m in list) {
				if (m.live && !m.started) {
					m.started = true;
					Call(m, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame here, whatever dt is, while Unity runs it
			// zero or more times per frame on its fixed timestep.
			Each(list, "FixedUpdate");
			Each(list, "Update");
			foreach (Pending p in invokes.ToArray()) {
				if (Time.time >= p.time) {
					invokes.Remove(p);
					if (!p.target.destroyed) {
						Call((Component)p.target, p.method);
					}
				}
			}
			RunCoroutines();
			Each(list, "LateUpdate");
			endPhase = true;
			RunCoroutines();
			endPhase = false;
			foreach (Pending p in doomed.ToArray()) {
				if (Time.time >= p.time) {
					doomed.Remove(p);
					DestroyNow(p.target);
				}
			}
		}

		static void Each(List<MonoBehaviour> list, string message)
		{
			foreach (MonoBehaviour m in list) {
				if (m.live && m.started) {
					Call(m, message);
				}
			}
		}

		internal static void Destroy(Object obj, float t) { doomed.Add(new Pending(obj, null, Time.time + t)); }

		static void DestroyNow(Object o)
		{
			GameObject g = o as GameObject;
			Component c = o as Component;
			// A Transform is silently left alone here, while Unity refuses to destroy a Transform
			// and logs an error.
			if (o.destroyed || c is Transform) {
				return;
			}
			if (g != null) {
				Kill(g);
				if ((object)g.transform.parentT != null) {
					g.transform.parentT.children.Remove(g.transform);
				}
			} else if (c != null) {
				Remove(c);
				c.go.components.Remove(c);
			} else {
				o.destroyed = true;
			}
		}

		static void Kill(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray()) {
				Kill(child.go);
			}
			foreach (Component c in g.components.ToArray()) {
				Remove(c);
			}
			g.destroyed = true;
			objects.Remove(g);
		}

		static void Remove(Component c)
		{
			Sleep(c, true);
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && m.awoken) {
				Call(m, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static Object[] Collect(Type type, bool all)
		{
			List<Object> found = new List<Object>();
			List<GameObject> from = new List<GameObject>(objects);
			if (all) {
				foreach (Object asset in Resources.assets.Values) {
					if (asset is GameObject) {
						Tree(((GameObject)asset).transform, from);
					} else if (type.IsInstanceOfType(asset)) {
						found.Add(asset);
					}
				}
			}
			foreach (GameObject g in from) {
				if (all || Live(g)) {
					if (type.IsInstanceOfType(g)) {
						found.Add(g);
					}
					foreach (Component c in g.components) {
						if (type.IsInstanceOfType(c)) {
							found.Add(c);
						}
					}
				}
			}
			Array a = Array.CreateInstance(type, found.Count);
			((ICollection)found).CopyTo(a, 0);
			return (Object[])a;
		}

		static void Tree(Transform t, List<GameObject> into)
		{
			into.Add(t.go);
			foreach (Transform c in t.children) {
				Tree(c, into);
			}
		}

		// Instantiate: new component instances, serialized fields copied, references inside the tree pointed at the clones.
		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			Component oc = original as Component;
			GameObject src = oc != null ? oc.go : original as GameObject;
			if (src == null) {
				throw new ArgumentException("Instantiate: not a GameObject or Component: " + ((object)original == null ? "null" : original.GetType().Name + " " + original.name));
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, map);
			foreach (KeyValuePair<Object, Object> p in map) {
				if (p.Key is Component && !(p.Key is Transform)) {
					CopyFields(p.Key, p.Value, map);
				}
			}
			copy.name = src.name + "(Clone)";
			if (placed) {
				copy.transform.localPosition = position;
				copy.transform.localRotation = rotation;
			}
			Enter(copy);
			Changed(copy, false);
			return oc != null ? map[oc] : copy;
		}

		static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(s.name, false);
			g.tag = s.tag;
			g.active = s.active;
			Transform t = g.transform, st = s.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[s] = g;
			map[st] = t;
			foreach (Component c in s.components) {
				if (!(c is Transform)) {
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					Attach(g, n);
					if (c is Behaviour) {
						((Behaviour)n).on = ((Behaviour)c).on;
					}
					map[c] = n;
				}
			}
			foreach (Transform child in st.children) {
				Transform ct = CopyTree(child.go, map).transform;
				ct.parentT = t;
				t.children.Add(ct);
			}
			return g;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v;
					// Public readonly fields are copied here too, while Unity does not serialize
					// readonly fields, so its clones keep the values their constructor gave them.
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && Copy(f.GetValue(src), f.FieldType, map, out v)) {
						f.SetValue(dst, v);
					}
				}
			}
		}

		// Values Unity serializes: plain values, Objects (remapped), lists and arrays, [Serializable] classes; delegates as they are.
		static bool Copy(object v, Type type, Dictionary<Object, Object> map, out object r)
		{
			r = v;
			// A null field stays null in the clone here, while Unity never keeps null in a field
			// of a [Serializable] class and gives the clone a new instance. Delegates are copied
			// here, while Unity does not serialize delegate fields.
			if (v == null || type.IsValueType || v is string || v is Delegate) {
				return true;
			}
			if (v is Object) {
				Object m;
				if (map.TryGetValue((Object)v, out m)) {
					r = m;
				}
				return true;
			}
			bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
			if (type.IsArray || list) {
				IList from = (IList)v;
				Type et = list ? type.GetGenericArguments()[0] : type.GetElementType();
				IList to = list ? (IList)Activator.CreateInstance(type) : Array.CreateInstance(et, from.Count);
				for (int i = 0; i < from.Count; i++) {
					object e;
					Copy(from[i], et, map, out e);
					if (list) {
						to.Add(e);
					} else {
						to[i] = e;
					}
				}
				r = to;
				return true;
			}
			Type vt = v.GetType();
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !vt.FullName.StartsWith("System.")) {
				r = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
				CopyFields(v, r, map);
				return true;
			}
			return false;
		}
	}
}
