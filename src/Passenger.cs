using UnityEngine;

/// <summary>
/// Walks to the door it is sent to and boards on reaching it.
/// </summary>
public class Passenger : MonoBehaviour
{
	public float speed = 2;

	Door target;

	public void GoTo(Door door)
	{
		target = door;
	}

	void Update()
	{
		if (target == null) return;

		transform.position = Vector3.MoveTowards(transform.position, target.Center.position, speed * Time.deltaTime);

		if (Vector3.Distance(transform.position, target.Center.position) < 0.1f)
		{
			target = null;
			MainController.Instance.OnPassangerEntered(this);
		}
	}

	public void Clear()
	{
		Destroy(gameObject);
	}
}
