// Stand-in for Unity's Transform (UnityEngine), written for this game's scripts.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		// Setting the parent keeps the local values (the views are written in their parent's units).
		public Transform parent
		{
			get { return parentT; }
			// Unity's parent setter keeps the world position, rotation and scale and changes the
			// local values to match. This stub keeps the local values, so the world pose follows
			// the new parent.
			set {
				if ((object)value == (object)parentT) {
					return;
				}
				bool was = Scene.Live(go);
				if ((object)parentT != null) {
					parentT.children.Remove(this);
				}
				parentT = value;
				if ((object)value != null) {
					value.children.Add(this);
				}
				Scene.Changed(go, was);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A path of direct children, inactive ones too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) {
					if (c.go.name == part) {
						next = c;
						break;
					}
				}
				if ((object)next == null) {
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return (object)parentT != null ? parentT.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if ((object)parentT != null) {
				p = parentT.InverseTransformPoint(p);
			}
			Vector3 v = localRotation.inverse * (p - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		internal Vector3 lossyScale
		{
			get { return (object)parentT != null ? Vector3.Scale(parentT.lossyScale, localScale) : localScale; }
		}

		public Vector3 position
		{
			get { return (object)parentT != null ? parentT.TransformPoint(localPosition) : localPosition; }
			set { localPosition = (object)parentT != null ? parentT.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return (object)parentT != null ? parentT.rotation * localRotation : localRotation; }
			set { localRotation = (object)parentT != null ? parentT.rotation.inverse * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
	}
}
