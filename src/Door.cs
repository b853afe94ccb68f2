/*
 * Slides two door leaves between their closed and open local positions. Start first snaps both
 * leaves to closed. Open and Close each start a coroutine that moves both leaves by a speed-based
 * step every frame, and Animating reads true while it runs.
 */
using UnityEngine;
using System.Collections;

public class Door : MonoBehaviour
{	
    public Transform left;
    public Transform right;
    public float speed = 0.5f;
    public Vector3 left_door_open_position = new Vector3(0.8f, 0, -0.3f);
    public Vector3 right_door_open_position = new Vector3(-0.8f, 0, -0.3f);
    public Vector3 left_door_close_position = Vector3.zero;
    public Vector3 right_door_close_position = Vector3.zero;

    private bool animating = false;

    public Transform Center
    {
        get { return transform; }
    }

    public bool Animating
    {
        get { return animating; }
    }

    void Start()
    {
        left.localPosition = left_door_close_position;
        right.localPosition = right_door_close_position;
    }

    public void Open()
    {
        StartCoroutine("cr_OpenDoor");
    }

    public void Close()
    {
        StartCoroutine("cr_CloseDoor");
    }

    private IEnumerator cr_OpenDoor()
    {
        animating = true;
        // The left leaf's travel distance alone decides how long both leaves move. With the
        // defaults it is sqrt(0.8² + 0.3²) ≈ 0.854, which takes about 1.7 seconds at speed 0.5.
        float way_distance = Vector3.Distance(left_door_close_position, left_door_open_position);
        float passed_way = 0;
        while(passed_way < way_distance)
        {
            float step = speed * Time.deltaTime;
            passed_way += step;
            left.localPosition = Vector3.MoveTowards(left.localPosition, left_door_open_position, step);
			right.localPosition = Vector3.MoveTowards(right.localPosition, right_door_open_position, step);
            yield return null;
        }
        // Snapping puts each leaf exactly on its target, even if the travelled total reached
        // way_distance before that leaf got there.
        left.localPosition = left_door_open_position;
		right.localPosition = right_door_open_position;
        animating = false;
    }

    private IEnumerator cr_CloseDoor()
    {
        animating = true;
		// Closing uses the same left-leaf distance as opening, so both take the same time.
		float way_distance = Vector3.Distance(left_door_close_position, left_door_open_position);
		float passed_way = 0;
		while (passed_way < way_distance)
		{
			float step = speed * Time.deltaTime;
			passed_way += step;
			left.localPosition = Vector3.MoveTowards(left.localPosition, left_door_close_position, step);
			right.localPosition = Vector3.MoveTowards(right.localPosition, right_door_close_position, step);
			yield return null;
		}
		left.localPosition = left_door_close_position;
		right.localPosition = right_door_close_position;
		animating = false;
    }
}
