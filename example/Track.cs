using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Placeholder track pieces, the prefabs SubwayGenerator lays: four straight tunnels, two straight
/// stations and an end piece whose way points run round a loop back to its entry, so the train
/// turns there. Way points lie every 3 m; EnterKey and ExitKey mark the ends.
/// </summary>
public static class Track
{
	public static void Build(SubwayGenerator generator)
	{
		var templates = Ui.Obj("Templates", null, false).transform;
		var passenger = Ui.Add<Passenger>("Passenger", templates);

		generator.tunnels = new SubwayNode[4];
		float[] lengths = { 60, 90, 120, 150 };
		for (int i = 0; i < 4; i++)
		{
			generator.tunnels[i] = Piece("Tunnel " + (i + 1), templates, NodeType.Tunnel, Straight(lengths[i]));
		}
		generator.tunnels[2].data.log = "some_train_enable";

		generator.stations = new SubwayNode[2];
		for (int i = 0; i < 2; i++)
		{
			var node = Piece("Station " + (i + 1), templates, NodeType.Station, Straight(90));
			var st = node.gameObject.AddComponent<Station>();
			var t = node.transform;
			st.stop_distance_offset = 4;
			st.direct_stop_sign = Ui.Obj("StopSignDirect", t, new Vector3(0, 0, 70));
			st.revers_stop_sign = Ui.Obj("StopSignRevers", t, new Vector3(0, 0, 20));
			st.direct_camera_spot = Ui.Obj("CameraDirect", t, new Vector3(4, 3, 55)).transform;
			st.revers_camera_spot = Ui.Obj("CameraRevers", t, new Vector3(-4, 3, 35)).transform;
			st.direct_camera_spot.rotation = Quaternion.LookRotation(new Vector3(-4, -3, 15));
			st.revers_camera_spot.rotation = Quaternion.LookRotation(new Vector3(4, -3, -15));
			st.direct_spots = new Transform[5];
			st.revers_spots = new Transform[5];
			for (int s = 0; s < 5; s++)
			{
				st.direct_spots[s] = Ui.Obj("SpotDirect" + s, t, new Vector3(3, 0, 55 + 4 * s)).transform;
				st.revers_spots[s] = Ui.Obj("SpotRevers" + s, t, new Vector3(-3, 0, 35 - 4 * s)).transform;
			}
			st.passenger_prefab = passenger;
			generator.stations[i] = node;
		}

		generator.finish = Piece("Endline", templates, NodeType.Finish, Loop());
		generator.finish.transform.Find("ExitKey").localRotation = Quaternion.Euler(0, 180, 0);
	}

	static SubwayNode Piece(string name, Transform parent, NodeType type, Vector3[] points)
	{
		var node = Ui.Add<SubwayNode>(name, parent);
		node.type = type;
		node.data = ScriptableObject.CreateInstance<RailData>();
		var revers = (Vector3[])points.Clone();
		Array.Reverse(revers);
		node.data.Write(points, revers);
		node.data.log = "";
		Ui.Obj("EnterKey", node.transform);
		Ui.Obj("ExitKey", node.transform, points[points.Length - 1]);
		return node;
	}

	static Vector3[] Straight(float length)
	{
		var points = new Vector3[(int)(length / 3) + 1];
		for (int i = 0; i < points.Length; i++) points[i] = new Vector3(0, 0, i * 3);
		return points;
	}

	/// <summary>
	/// Out along a tangent to a circle of radius 12 about (0, 0, 30), round its far side, and back
	/// along the other tangent to the entry.
	/// </summary>
	static Vector3[] Loop()
	{
		var points = new List<Vector3>();
		var centre = new Vector3(0, 0, 30);
		double angle = Math.Acos(-0.4);
		var tangent = centre + 12 * new Vector3((float)Math.Sin(angle), 0, (float)Math.Cos(angle));
		for (int i = 0; i < 9; i++) points.Add(tangent * (i / 9f));
		for (double a = angle; a > -angle; a -= 0.25)
			points.Add(centre + 12 * new Vector3((float)Math.Sin(a), 0, (float)Math.Cos(a)));
		var back = new Vector3(-tangent.x, 0, tangent.z);
		for (int i = 0; i <= 9; i++) points.Add(back * (1 - i / 9f));
		return points.ToArray();
	}
}
