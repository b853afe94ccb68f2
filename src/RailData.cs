/*
 * Asset holding a rail's waypoints for both travel directions. Write stores copies, so later
 * changes to the caller's arrays don't reach it.
 */
using UnityEngine;

public class RailData : ScriptableObject
{
    [SerializeField]
    public Vector3[] DirectWayPoints;
    [SerializeField]
    public Vector3[] ReversWayPoints;

	public float way_length;

	public string log;

	public void Write(Vector3[] Dir, Vector3[] Rev)
    {
        DirectWayPoints = (Vector3[])Dir.Clone();
        ReversWayPoints = (Vector3[])Rev.Clone();
    }

    
}
