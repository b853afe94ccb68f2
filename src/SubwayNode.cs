using UnityEngine;

/// <summary>
/// One track piece of the line. Way points are local to the piece; a piece laid the other way round
/// (inversed) drives its RailData's points in the opposite list.
/// </summary>
public class SubwayNode : MonoBehaviour
{
	public NodeType type;
	public RailData data;
	public bool inversed;

	[HideInInspector]
	public SubwayNode prev;
	[HideInInspector]
	public SubwayNode next;

	public Vector3[] WayPointDirect { get { return inversed ? data.ReversWayPoints : data.DirectWayPoints; } }
	public Vector3[] WayPointRevers { get { return inversed ? data.DirectWayPoints : data.ReversWayPoints; } }
}
