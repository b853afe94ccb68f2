using UnityEngine;

/// <summary>
/// The player's train. MainController steers it between the way points t1 and t2.
/// </summary>
public class MainTrain : MonoBehaviour
{
	public float heigth = 2;
	public float max_cam_rotation_speed = 30;
	public float min_cam_rotation_speed = 10;
	public Door[] doors;

	/// <summary>
	/// True while the line's tunnels are shown.
	/// </summary>
	public bool in_tunnel { get { return MainController.Instance.events.Tunnels.activeSelf; } }

	public void Init(Transform t1, Transform t2)
	{
		transform.position = t1.position;
		transform.rotation = Quaternion.LookRotation(t2.position - t1.position);
	}

	public void Move(float distance, Transform t2)
	{
		transform.position = Vector3.MoveTowards(transform.position, t2.position, distance);
	}
}
