// Stand-in for Unity's 2D physics queries, colliders and Rigidbody2D (UnityEngine), written for this game's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A shape in its object's local units, mapped into the world through the transform.
	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		internal Vector2 center { get { return transform.TransformPoint(offset); } }
		internal virtual float Radius() { return -1; }
		internal virtual Vector2[] Corners() { return null; }

		internal Vector2[] World(Vector2[] local)
		{
			Vector2[] w = new Vector2[local.Length];
			for (int i = 0; i < local.Length; i++) {
				w[i] = transform.TransformPoint(local[i] + offset);
			}
			return w;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float Radius()
		{
			Vector3 s = transform.lossyScale;
			return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2[] Corners()
		{
			float x = size.x / 2, y = size.y / 2;
			return World(new Vector2[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) });
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];

		internal override Vector2[] Corners() { return World(points); }
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;

		// Nothing moves: bodies stay where the game puts them.
		public void AddForce(Vector2 force) { }
		public void AddTorque(float torque) { }
	}

	public struct RaycastHit2D
	{
		Collider2D hit;
		internal RaycastHit2D(Collider2D hit) { this.hit = hit; }
		public Collider2D collider { get { return hit; } }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		static List<Collider2D> Colliders()
		{
			List<Collider2D> all = new List<Collider2D>();
			foreach (GameObject g in Scene.objects) {
				if (Scene.Live(g)) {
					foreach (Component c in g.components) {
						if (c is Collider2D && ((Collider2D)c).enabled) {
							all.Add((Collider2D)c);
						}
					}
				}
			}
			return all;
		}

		// The first collider the segment a-b enters, from a (a point query when a == b).
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
		{
			Collider2D best = null;
			float first = 2;
			foreach (Collider2D c in Colliders()) {
				float t = Enter(c, start, end);
				if (t >= 0 && t < first) {
					first = t;
					best = c;
				}
			}
			return new RaycastHit2D(best);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			float m = direction.magnitude;
			// The ray ends 100000 units from origin, so colliders farther away are missed, whereas
			// Unity's Raycast without a distance is unlimited.
			return Linecast(origin, m > 0 ? origin + direction * (1e5f / m) : origin);
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return Overlap(null, point, radius);
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
		{
			float x0 = Math.Min(pointA.x, pointB.x), x1 = Math.Max(pointA.x, pointB.x), y0 = Math.Min(pointA.y, pointB.y), y1 = Math.Max(pointA.y, pointB.y);
			return Overlap(new Vector2[] { new Vector2(x0, y0), new Vector2(x1, y0), new Vector2(x1, y1), new Vector2(x0, y1) }, Vector2.zero, 0);
		}

		// Colliders touching a polygon area, or the circle (c, r) when area is null.
		static Collider2D[] Overlap(Vector2[] area, Vector2 c, float r)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (Collider2D col in Colliders()) {
				float cr = col.Radius();
				Vector2 cc = col.center;
				Vector2[] poly = col.Corners();
				bool hit;
				if (cr >= 0) {
					hit = area == null ? Vector2.Distance(cc, c) <= cr + r : Inside(area, cc) || EdgeDistance(area, cc) <= cr;
				} else if (poly.Length == 0) {
					hit = false;
				} else if (area == null) {
					hit = Inside(poly, c) || EdgeDistance(poly, c) <= r;
				} else {
					hit = Inside(area, poly[0]) || Inside(poly, area[0]) || Crosses(poly, area);
				}
				if (hit) {
					hits.Add(col);
				}
			}
			return hits.ToArray();
		}

		// Where (0..1) the segment a-b first touches the collider, -1 if it does not.
		static float Enter(Collider2D col, Vector2 a, Vector2 b)
		{
			float r = col.Radius();
			Vector2 c = col.center;
			if (r >= 0) {
				Vector2 d = b - a, f = a - c;
				if (f.magnitude <= r) {
					return 0;
				}
				float qa = d.x * d.x + d.y * d.y, qb = 2 * (f.x * d.x + f.y * d.y), qc = f.x * f.x + f.y * f.y - r * r, disc = qb * qb - 4 * qa * qc;
				if (qa == 0 || disc < 0) {
					return -1;
				}
				float t = (-qb - (float)Math.Sqrt(disc)) / (2 * qa);
				return t >= 0 && t <= 1 ? t : -1;
			}
			Vector2[] poly = col.Corners();
			if (poly.Length == 0) {
				return -1;
			}
			if (Inside(poly, a)) {
				return 0;
			}
			float best = -1;
			for (int i = 0; i < poly.Length; i++) {
				float t = Cross(a, b, poly[i], poly[(i + 1) % poly.Length]);
				if (t >= 0 && (best < 0 || t < best)) {
					best = t;
				}
			}
			return best;
		}

		static bool Inside(Vector2[] poly, Vector2 p)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++) {
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x) {
					inside = !inside;
				}
			}
			return inside;
		}

		static float EdgeDistance(Vector2[] poly, Vector2 p)
		{
			float best = float.MaxValue;
			for (int i = 0; i < poly.Length; i++) {
				Vector2 a = poly[i], d = poly[(i + 1) % poly.Length] - a;
				float len = d.x * d.x + d.y * d.y;
				float t = len == 0 ? 0 : Mathf.Clamp01(((p.x - a.x) * d.x + (p.y - a.y) * d.y) / len);
				best = Math.Min(best, Vector2.Distance(p, a + d * t));
			}
			return best;
		}

		static bool Crosses(Vector2[] p, Vector2[] q)
		{
			for (int i = 0; i < p.Length; i++) {
				for (int j = 0; j < q.Length; j++) {
					if (Cross(p[i], p[(i + 1) % p.Length], q[j], q[(j + 1) % q.Length]) >= 0) {
						return true;
					}
				}
			}
			return false;
		}

		// Where (0..1) on a-b the segment c-d crosses it, -1 if it does not.
		static float Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
		{
			Vector2 r = b - a, s = d - c;
			float den = r.x * s.y - r.y * s.x;
			if (den == 0) {
				return -1;
			}
			float t = ((c.x - a.x) * s.y - (c.y - a.y) * s.x) / den, u = ((c.x - a.x) * r.y - (c.y - a.y) * r.x) / den;
			return t >= 0 && t <= 1 && u >= 0 && u <= 1 ? t : -1;
		}
	}
}
