/*
 * Editor tool that traces a centre line between two rails on a mesh and stores it in a RailData
 * asset. GenerateWayPoints walks the locator forward by step_distance. At each stop, GetCenter
 * casts down to the floor, then left and right from just above it to hit the rails, and takes
 * their midpoint. The points are written forwards and reversed into the parent SubwayNode's data.
 * Update draws them while draw is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Locator : MonoBehaviour
{
	[SerializeField]
	public MeshCollider target;
	[SerializeField]
	public Vector3 corr_rotation;
	[SerializeField]
	public float locator_height = 1;
	[SerializeField]
	public float rails_height = 0.01f;
	[SerializeField]
	public float width_between_rails = 5;
	[SerializeField]
	public float step_distance = 1;
	[SerializeField]
	public RailData output;
	[SerializeField]
	public bool auto_find_colider;

	[Space(10)]
	[SerializeField]
	public bool draw;
	/// <summary>
	/// Centre points in the local space of the target's parent, filled by GenerateWayPoints.
	/// </summary>
	List<Vector3> points;

	[ContextMenu("Generate")]
	public void GenerateWayPoints()
	{
		points = new List<Vector3>();
		draw = false;
		int i = 1;
		float h = locator_height * 2;

		Transform old_parent = transform.parent;

		if (auto_find_colider)
		{
			var ray = new Ray(transform.position, Vector3.down);

			RaycastHit hit;
			// The search reaches down locator_height * 4. The cast to MeshCollider throws if the
			// hit collider is some other type.
			Physics.Raycast(ray, out hit, h * 2);
			target = (MeshCollider)hit.collider;
		}


		// Reparenting puts localPosition in the same space as the stored points, so the loop can
		// place the locator directly on them. The old parent is restored at the end.
		transform.SetParent(target.transform.parent);	
	
		output = target.GetComponentInParent<SubwayNode>().data;


		string s = string.Empty;
		// The first point is kept even if GetCenter reports an error for it.
		points.Add(GetCenter(out s));
		transform.Translate(0, 0, step_distance);


		while (true)
		{
			string errcode;
			var center = GetCenter(out errcode);
			if (errcode != string.Empty)
			{
				Debug.Log(string.Format("({0}) {1}", i, errcode));
				break;
			}

			points.Add(center);


			// Raises the locator locator_height above the newest point, faces it along the last
			// segment, then steps forward to the next probe position.
			transform.localPosition = new Vector3(points[i].x, points[i].y + locator_height, points[i].z);
			transform.localRotation = Quaternion.LookRotation(points[i] - points[i - 1]);
			transform.Translate(0, 0, step_distance);
			

			i++;
			// When the loop ends, i always equals points.Count, including at the 10001-point cap.
			if (i > 10000)
			{
				Debug.LogError("Overflow");
				break;
			}
		}

		print("Found " + i + " points");
		output.Write(GetDirectionals(), GetRevers());
		transform.parent = old_parent;
		draw = true;

		
	}

	Vector3 GetCenter(out string err)
	{
		// An empty err means success. Each failed check appends its own message, so several
		// failures can be reported at once.
		err = string.Empty;
		Ray ray; RaycastHit hit;
		Vector3 left, right, center, bot;

		float h = locator_height * 2;

		ray = new Ray(transform.position, Vector3.down);
		Physics.Raycast(ray, out hit, h);
		
		
		// The side rays start rails_height above the floor hit, so they run across the floor and
		// strike the rails.
		bot = hit.point + Vector3.up * rails_height;


		if (hit.distance >= h)
		{
			err += "Fall distance fail;  ";
		}
		if (hit.collider == null)
		{
			err += "No collider;  ";
		}
		if (hit.collider != null && !auto_find_colider && hit.collider.gameObject != target.gameObject)
		{
			err += "Wrong collider;  ";
		}







		//right
		ray = new Ray(bot, transform.TransformDirection(Vector3.right));
		Physics.Raycast(ray, out hit, width_between_rails);
		right = hit.point;
		if (hit.distance >= width_between_rails)
		{
			err += "Width between rails (right) fail;  ";
		}

		//left
		ray = new Ray(bot, transform.TransformDirection(Vector3.left));
		Physics.Raycast(ray, out hit, width_between_rails);		
		left = hit.point;
		if (hit.distance >= width_between_rails)
		{
			err += "Width between rails (left) fail;  ";
		}
		

		//center
		center = (left + right) / 2 - Vector3.up * rails_height;
		// The rails' midpoint is lowered by rails_height back to floor level, then converted into
		// the target parent's local space.
		return target.transform.parent.InverseTransformPoint(center);
	}

	public Vector3[] GetDirectionals()
	{
		return points.ToArray();
	}
	/// <summary>
	/// Returns the points of GetDirectionals in reverse order.
	/// </summary>
	public Vector3[] GetRevers()
	{
		var revers = points.ToArray();
		System.Array.Reverse(revers);
		return revers;
	}

	void Update()
	{
	
		if (draw && points != null && target != null)
		{
			for (int i = 0; i < points.Count - 1; i++)
			{
				Debug.DrawLine(target.transform.parent.TransformPoint(points[i]), target.transform.parent.TransformPoint(points[i + 1]) ,Color.blue);
			}
		}


		// Live probe from the current position. Green lines show the down and side rays; a red
		// line shows that the left ray hit nothing.
		if (draw)
		{

			Ray ray = new Ray(transform.position, Vector3.down);
			RaycastHit hit;
			Physics.Raycast(ray, out hit, 10);
			Vector3 bot = hit.point + Vector3.up * rails_height;

			ray = new Ray(bot, transform.TransformDirection(Vector3.right));
			Physics.Raycast(ray, out hit, width_between_rails);
			Vector3 right = hit.point;

			ray = new Ray(bot, transform.TransformDirection(Vector3.left));
			Physics.Raycast(ray, out hit, width_between_rails);
			Vector3 left = hit.point;
			

			if (hit.collider == null)
			{
				Debug.DrawLine(transform.position, transform.position - Vector3.up * 10, Color.red);
			}
			else
			{
				Debug.DrawLine(transform.position, bot, Color.green);
				Debug.DrawLine(bot, left, Color.green);
				Debug.DrawLine(bot, right, Color.green);
			}
		}
		
	}

	/// <summary>
	/// Once a second, logs the hit distances, up to 100 units, in four world directions.
	/// </summary>
	IEnumerator Echo()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);

			string result = string.Empty;
			Ray ray; RaycastHit hit;

			ray = new Ray(transform.position, Vector3.up);
			Physics.Raycast(ray, out hit, 100);
			result += "UP: " + hit.distance + "   ";

			ray = new Ray(transform.position, Vector3.down);
			Physics.Raycast(ray, out hit, 100);
			result += "down: " + hit.distance + "   ";

			ray = new Ray(transform.position, Vector3.forward);
			Physics.Raycast(ray, out hit, 100);
			result += "forward: " + hit.distance + "   ";

			ray = new Ray(transform.position, Vector3.back);
			Physics.Raycast(ray, out hit, 100);
			result += "back: " + hit.distance + "   ";
			
			Debug.Log(result);
		}
	}
}
