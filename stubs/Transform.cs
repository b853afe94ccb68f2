// Stand-in for Unity's Transform and RectTransform: parent and children, local and world pose
// (scale is always 1), and the point and direction conversions.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parent_transform;
		internal List<Transform> children = new List<Transform>();
		Vector3 local_position;
		Quaternion local_rotation = Quaternion.identity;

		public Transform parent { get { return parent_transform; } set { SetParent(value); } }

		public Transform root { get { return parent_transform == null ? this : parent_transform.root; } }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			var pos = position;
			var rot = rotation;
			bool was_active = gameObject.activeInHierarchy;
			// Unity refuses a new parent that is this transform or one of its descendants. This
			// stub has no such check, so such a call would form a cycle in the hierarchy.
			if (parent_transform != null) parent_transform.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parent_transform = p;
			if (p != null) p.children.Add(this);
			else Engine.roots.Add(gameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			if (Engine.building) return;
			if (!was_active && gameObject.activeInHierarchy) Engine.Activated(gameObject);
			if (was_active && !gameObject.activeInHierarchy) Engine.Deactivated(gameObject);
		}

		public Vector3 localPosition { get { return local_position; } set { local_position = value; } }

		public Quaternion localRotation { get { return local_rotation; } set { local_rotation = value; } }

		public Vector3 position
		{
			get { return parent_transform == null ? local_position : parent_transform.TransformPoint(local_position); }
			set { local_position = parent_transform == null ? value : parent_transform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent_transform == null ? local_rotation : parent_transform.rotation * local_rotation; }
			set { local_rotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		List<Transform> Siblings { get { return parent_transform != null ? parent_transform.children : Engine.roots.ConvertAll(g => g.transform); } }

		public int GetSiblingIndex() { return Siblings.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (parent_transform == null)
			{
				Engine.roots.Remove(gameObject);
				Engine.roots.Insert(index, gameObject);
				return;
			}
			parent_transform.children.Remove(this);
			parent_transform.children.Insert(index, this);
		}

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * point; }

		public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		/// <summary>Moves along the transform's own axes.</summary>
		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
	}

	public class RectTransform : Transform
	{
	}
}
