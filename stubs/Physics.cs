// Stand-in for Unity's physics queries and meshes: Physics.Raycast finds the nearest triangle of
// the active MeshColliders, placed by their transforms.
using System;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Collider : Behaviour
	{
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>A miss leaves hit empty (collider null, distance 0) and returns false.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			// Unlike Unity, this stub takes no layer mask or trigger setting and hits back faces,
			// which Unity's default query skips. It also tests MeshColliders only.
			foreach (var root in Engine.roots.ToArray()) Cast(root.transform, ray, ref hit, maxDistance);
			return hit.collider != null;
		}

		static void Cast(Transform t, Ray ray, ref RaycastHit hit, float max)
		{
			if (!t.gameObject.activeSelf) return;
			var col = t.GetComponent<MeshCollider>();
			if (col != null && col.enabled && col.sharedMesh != null)
			{
				var v = col.sharedMesh.vertices;
				var tri = col.sharedMesh.triangles;
				for (int i = 0; i + 2 < tri.Length; i += 3)
				{
					float d = Intersect(ray, t.TransformPoint(v[tri[i]]), t.TransformPoint(v[tri[i + 1]]), t.TransformPoint(v[tri[i + 2]]));
					if (d >= 0 && d <= max && (hit.collider == null || d < hit.distance))
						hit = new RaycastHit { point = ray.origin + ray.direction * d, distance = d, collider = col };
				}
			}
			foreach (var child in t.children) Cast(child, ray, ref hit, max);
		}

		// Möller–Trumbore, both faces; -1 when the ray misses the triangle.
		static float Intersect(Ray ray, Vector3 a, Vector3 b, Vector3 c)
		{
			var e1 = b - a;
			var e2 = c - a;
			var p = Vector3.Cross(ray.direction, e2);
			float det = Vector3.Dot(e1, p);
			if (Math.Abs(det) < 1e-7f) return -1;
			var s = ray.origin - a;
			float u = Vector3.Dot(s, p) / det;
			if (u < 0 || u > 1) return -1;
			var q = Vector3.Cross(s, e1);
			float v = Vector3.Dot(ray.direction, q) / det;
			if (v < 0 || u + v > 1) return -1;
			return Vector3.Dot(e2, q) / det;
		}
	}
}
