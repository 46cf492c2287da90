// Stand-in for Unity's Component, Behaviour, MonoBehaviour, coroutines, Camera and Animator (UnityEngine), written for this game's scripts.
using System;
using System.Collections;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		// What the console's `show` prints for this component (null: nothing).
		public virtual string Describe() { return null; }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
	}

	public class Behaviour : Component
	{
		internal bool on = true, live;

		public bool enabled
		{
			get { return on; }
			set {
				if (on == value) {
					return;
				}
				on = value;
				if ((object)go != null && Scene.Live(go)) {
					if (value) {
						Scene.Wake(this);
					} else {
						Scene.Sleep(this, false);
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Scene.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			IEnumerator routine = Scene.Invoke(this, methodName, value, value != null) as IEnumerator;
			return routine != null ? Scene.StartCoroutine(this, routine, methodName) : null;
		}

		public void StopCoroutine(string methodName) { Scene.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Scene.StopCoroutines(this, null); }
		public void Invoke(string methodName, float time) { Scene.invokes.Add(new Scene.Pending(this, methodName, Time.time + time)); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, atEnd;
		internal object wait;
		internal int frame;
		internal float until;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
	}

	// Screen pixels (origin bottom-left, 720x1280) to the world of the UI root (2/1280 world units a pixel), and back.
	public class Camera : Behaviour
	{
		const float Unit = 2f / 1280;

		public static Camera main
		{
			get {
				foreach (GameObject g in Scene.objects) {
					// A live object tagged MainCamera counts even when its Camera component is
					// disabled, whereas Unity's Camera.main only picks enabled cameras.
					if (g.tag == "MainCamera" && Scene.Live(g) && g.GetComponent<Camera>() != null) {
						return g.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// The mapping is a fixed 2/1280 world units per pixel around the camera's position and
			// ignores its rotation and projection settings, whereas Unity maps through the
			// camera's actual projection.
			return transform.position + new Vector3((p.x - Screen.width / 2) * Unit, (p.y - Screen.height / 2) * Unit, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x / Unit + Screen.width / 2, d.y / Unit + Screen.height / 2, d.z);
		}
	}

	/// <summary>
	/// It has no members here, so scripts can only find it or toggle it, whereas Unity's Animator
	/// drives animation.
	/// </summary>
	public class Animator : Behaviour
	{
	}
}
