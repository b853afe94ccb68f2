/*
 * Runs editor tools on objects each test builds by hand and checks the scene or data the tools
 * leave. The SubwayGenerator test lays a seeded random line, saves it, clears it and loads it
 * back. The Locator test casts against stub mesh quads to find the rail centre. The parser,
 * NormalizeNodeY and PrintDist tests feed RailData arrays or transforms in and read the results
 * back, PrintDist through the console text that GameTest captures. SubwayDataParser's Save and
 * Load are non-public, so they are called through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The editor tools, run as the editor's menu would run them on objects the test sets up.
/// </summary>
public class EditorTests : GameTest
{
	static SubwayGenerator NewGenerator()
	{
		// Each call gives a generator with an empty SubwayData line list and a separate "Line"
		// object as destination, with Track.Build run on it before it is returned.
		var generator = new GameObject("Generator").AddComponent<SubwayGenerator>();
		generator.DATA = ScriptableObject.CreateInstance<SubwayData>();
		generator.DATA.Lines = new List<SubwayData.LineInfo>();
		generator.destination = new GameObject("Line").transform;
		Track.Build(generator);
		return generator;
	}

	[Fact]
	public void TheGeneratorLaysLinkedPiecesAndSaveLoadRebuildsThem()
	{
		var generator = NewGenerator();
		var line = generator.destination;
		// Seed 5 fixes the random line, so the counts and indices asserted below hold: 13 pieces
		// with stations at 2, 6 and 10.
		UnityEngine.Random.InitState(5);
		generator.GenerateRandomLine(new[] { "A", "B", "C" });

		Assert.Equal(13, line.childCount);
		var types = new List<NodeType>();
		var inversed = new List<bool>();
		for (int i = 0; i < line.childCount; i++)
		{
			var node = line.GetChild(i).GetComponent<SubwayNode>();
			types.Add(node.type);
			inversed.Add(node.inversed);
			if (i > 0)
				Assert.Equal(0, Vector3.Distance(line.GetChild(i - 1).Find("ExitKey").position, node.transform.Find("EnterKey").position), 3);
		}
		Assert.Equal(NodeType.Finish, types[0]);
		Assert.Equal(NodeType.Finish, types[12]);
		// IndexOf with start index 3 skips the first station at 2 and finds the second one at 6.
		Assert.Equal(new[] { 2, 6, 10 }, new[] { types.IndexOf(NodeType.Station), types.IndexOf(NodeType.Station, 3), types.LastIndexOf(NodeType.Station) });
		Assert.Equal(new[] { "A", "B", "C" }, new[] { line.GetChild(2).name, line.GetChild(6).name, line.GetChild(10).name });
		Assert.Contains(true, inversed);

		generator.Save("Line X");
		var first = line.GetChild(0).GetComponent<SubwayNode>();
		Assert.Same(line.GetChild(1).GetComponent<SubwayNode>(), first.next);
		// After Save, the end piece's next and prev both point at piece 1, its only neighbour.
		Assert.Same(first.next, first.prev);
		Assert.Same(line.GetChild(5).GetComponent<SubwayNode>(), line.GetChild(4).GetComponent<SubwayNode>().next);
		Assert.Same(line.GetChild(11).GetComponent<SubwayNode>(), line.GetChild(12).GetComponent<SubwayNode>().prev);
		var positions = new List<Vector3>();
		for (int i = 0; i < line.childCount; i++) positions.Add(line.GetChild(i).position);

		generator.Clear();
		Assert.Equal(0, line.childCount);
		// Load rebuilds all 13 pieces at their saved positions and with their inversed flags, and
		// relinks them, as the B station's next shows.
		generator.Load(1);
		Assert.Equal(13, line.childCount);
		for (int i = 0; i < line.childCount; i++)
		{
			Assert.Equal(0, Vector3.Distance(positions[i], line.GetChild(i).position), 3);
			Assert.Equal(inversed[i], line.GetChild(i).GetComponent<SubwayNode>().inversed);
		}
		Assert.Equal("B", line.GetChild(6).name);
		Assert.Same(line.GetChild(7).GetComponent<SubwayNode>(), line.GetChild(6).GetComponent<SubwayNode>().next);

		// The station names of the saved line are replaced, and the line is looked up in DATA by
		// its name.
		generator.SetStations("Line X", new[] { "X", "Y" });
		Assert.Equal(new List<string> { "X", "Y" }, generator.DATA["Line X"].stations);
	}

	static MeshCollider Quad(string name, Transform parent, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
	{
		var collider = Ui.Add<MeshCollider>(name, parent);
		// The triangles 0,1,2 and 0,2,3 cover the four corners a, b, c, d. The stub raycast hits
		// either face, so the winding order does not matter.
		collider.sharedMesh = new Mesh { vertices = new[] { a, b, c, d }, triangles = new[] { 0, 1, 2, 0, 2, 3 } };
		return collider;
	}

	[Fact]
	public void TheLocatorTracesTheRailCentreIntoTheNodesRailData()
	{
		var node = Ui.Add<SubwayNode>("Node", null);
		node.data = ScriptableObject.CreateInstance<RailData>();
		// The node is moved and turned 90 degrees about y, so the way points are checked in the
		// node's local space rather than the world.
		node.transform.position = new Vector3(10, 0, 5);
		node.transform.rotation = Quaternion.Euler(0, 90, 0);
		var floor = Quad("Floor", node.transform, new Vector3(-2, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 0, 20), new Vector3(-2, 0, 20));
		Quad("RailLeft", node.transform, new Vector3(-1, 0, 0), new Vector3(-1, 0.2f, 0), new Vector3(-1, 0.2f, 20), new Vector3(-1, 0, 20));
		// The floor is 4 wide and 20 long along the node's local z. The rails stand 0.2 high at x
		// = -1 and x = 1, so the rail centre is x = 0.
		Quad("RailRight", node.transform, new Vector3(1, 0, 0), new Vector3(1, 0.2f, 0), new Vector3(1, 0.2f, 20), new Vector3(1, 0, 20));

		var locator = Ui.Add<Locator>("Locator", null);
		locator.target = floor;
		// The locator starts 1 above the floor and 0.5 into the piece, facing along the node's
		// forward axis.
		locator.transform.position = node.transform.TransformPoint(new Vector3(0, 1, 0.5f));
		locator.transform.rotation = node.transform.rotation;
		locator.GenerateWayPoints();

		var points = node.data.DirectWayPoints;
		Assert.Equal(20, points.Length);
		for (int i = 0; i < points.Length; i++)
		{
			// Point i lies at local z 0.5 + i. For example, i = 0 gives 0.5 and i = 19 gives 19.5,
			// so all 20 points stay on the 20-long floor.
			Assert.Equal(0, Vector3.Distance(new Vector3(0, 0, 0.5f + i), points[i]), 3);
		}
		// Array.Reverse turns the direct points round in place, so ReversWayPoints must be the
		// same points in reverse order.
		Array.Reverse(points);
		Assert.Equal(points, node.data.ReversWayPoints);
		Assert.Null(locator.transform.parent);
	}

	[Fact]
	public void TheParserTurnsDirectPointsIntoReversPointsAndLoadsThemFromJson()
	{
		var a = ScriptableObject.CreateInstance<RailData>();
		var b = ScriptableObject.CreateInstance<RailData>();
		a.DirectWayPoints = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, 2) };
		var parser = Ui.Add<SubwayDataParser>("Parser", null);
		parser.data = new[] { a };
		typeof(SubwayDataParser).GetMethod("Save", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(parser, null);
		// Save leaves a's three direct points as its reverse points in the opposite order.
		Assert.Equal(new[] { new Vector3(0, 0, 2), new Vector3(0, 0, 1), new Vector3(0, 0, 0) }, a.ReversWayPoints);

		// Load reads the file from Resources under the test binaries by its name without the
		// extension. The finally block deletes the file even if Load throws.
		var file = Path.Combine(AppContext.BaseDirectory, "Resources", "test_way_points.json");
		File.WriteAllText(file, "{\"data\":[{\"DirectWayPoints\":[{\"x\":1,\"y\":2,\"z\":3}],\"ReversWayPoints\":[{\"x\":4,\"y\":5,\"z\":6}]},"
			+ "{\"DirectWayPoints\":[{\"x\":7,\"y\":8,\"z\":9},{\"x\":1,\"y\":1,\"z\":1}],\"ReversWayPoints\":[]}]}");
		try
		{
			parser.data = new[] { a, b };
			parser.file = "test_way_points";
			typeof(SubwayDataParser).GetMethod("Load", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(parser, null);
		}
		finally
		{
			File.Delete(file);
		}
		// The JSON entries fill a and b in order, replacing the points a had. The empty
		// ReversWayPoints array gives b an empty array.
		Assert.Equal(new[] { new Vector3(1, 2, 3) }, a.DirectWayPoints);
		Assert.Equal(new[] { new Vector3(4, 5, 6) }, a.ReversWayPoints);
		Assert.Equal(new[] { new Vector3(7, 8, 9), new Vector3(1, 1, 1) }, b.DirectWayPoints);
		Assert.Empty(b.ReversWayPoints);
	}

	[Fact]
	public void NormalizeNodeYLevelsEveryPointAtTheFirstPointsHeight()
	{
		var data = ScriptableObject.CreateInstance<RailData>();
		data.Write(new[] { new Vector3(0, 2, 0), new Vector3(0, 3, 1) }, new[] { new Vector3(0, 5, 1), new Vector3(1, -1, 0) });
		var tool = Ui.Add<NormalizeNodeY>("Normalize", null);
		tool.data = new[] { data };
		// Every point of both lists takes the first direct point's y of 2. For example, (0, 5, 1)
		// becomes (0, 2, 1) and (1, -1, 0) becomes (1, 2, 0).
		tool.Normalize();
		Assert.Equal(new[] { new Vector3(0, 2, 0), new Vector3(0, 2, 1) }, data.DirectWayPoints);
		Assert.Equal(new[] { new Vector3(0, 2, 1), new Vector3(1, 2, 0) }, data.ReversWayPoints);
	}

	[Fact]
	public void PrintDistPrintsTheDistanceAndWhetherTheMeshesAreTheSame()
	{
		var tool = Ui.Add<PrintDist>("PrintDist", null);
		tool.t1 = Ui.Obj("One", null, new Vector3(1, 0, 0)).transform;
		// The two positions differ by (0, 3, 4), so PrintDistance writes 5.
		tool.t2 = Ui.Obj("Two", null, new Vector3(1, 3, 4)).transform;
		var mesh = new Mesh();
		tool.t1.gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
		var other = tool.t2.gameObject.AddComponent<MeshFilter>();
		other.sharedMesh = mesh;
		tool.PrintDistance();
		tool.CheckMesh();
		// CheckMesh writes True while both filters share one Mesh, and False once the second
		// filter gets a new Mesh.
		other.sharedMesh = new Mesh();
		tool.CheckMesh();
		Assert.Equal(new[] { "5", "True", "False" }, output.ToString().Trim().Split(Environment.NewLine));
	}
}
