/*
 * Builds a subway line in the editor from tunnel, station and finish prefabs placed under
 * destination. Each node is aligned so its EnterKey sits on the previous node's ExitKey.
 * GenerateRandomLine calls Add and then Finilize, which caps both ends of the line. Save records
 * every child into a named SubwayData line, and Load rebuilds the line from that record. Sibling
 * order under destination is the line order: Save, Load and LinkNodes all read it.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SubwayGenerator : MonoBehaviour
{
	[SerializeField]
	public SubwayData DATA;

	public SubwayNode[] tunnels;
	public SubwayNode[] stations;
	public SubwayNode finish;

	public Transform destination;

	[HideInInspector]
	public int id_to_add;
	[HideInInspector]
	public List<SubwayNode> subway;
	[HideInInspector]
	public SubwayNode finish1;
	[HideInInspector]
	public SubwayNode finish2;

	public bool Finilized { get { return ((finish1 != null) && (finish2 != null)); } }

	/// <summary>
	/// id is 1-based into source. The first node sits at destination's origin, and each later node
	/// is aligned to the last node in subway.
	/// </summary>
	public SubwayNode Add(int id, bool invers, SubwayNode[] source)
	{
		if (subway == null || subway.Count == 0)
		{
			subway = new List<SubwayNode>();
			subway.Add(Create((id - 1), source));			
			subway[0].gameObject.name = "Node " + subway.Count;		
			subway[0].transform.localPosition = Vector3.zero;
	
			return subway[0];
		}
		var node = Create((id - 1), source);

		var to_link = subway[subway.Count - 1].transform.FindChild("ExitKey");

		Transform link_to;

		// Inverting swaps the EnterKey and ExitKey transforms and turns each 180° about y, so the
		// node is entered from its far end.
		if (invers)
		{
			var enter = node.transform.FindChild("EnterKey");
			var exit = node.transform.FindChild("ExitKey");
			node.inversed = true;

			var pos_temp = exit.position;
			var rot_temp = exit.eulerAngles;

			exit.position = enter.position;
			exit.eulerAngles = enter.eulerAngles + new Vector3(0, 180, 0);
			enter.position = pos_temp;
			enter.eulerAngles = rot_temp + new Vector3(0, 180, 0);


			link_to = enter;
		}
		else
		{

			link_to = node.transform.FindChild("EnterKey");
		}

		//rotate to appropriate rotation
		var rot = to_link.eulerAngles - link_to.eulerAngles;
		
		// The node turns by the Euler difference between the previous exit and its own entry. For
		// example, an exit of (0,90,0) and an entry of (0,0,0) turn it 90° about y.
		var pos = link_to.localPosition;
		node.transform.eulerAngles += rot;


		//move it to appropriate position
		node.transform.position = to_link.position;
		// Translate moves along the node's own axes. After the origin is put on the exit, moving
		// by the negated entry offset lands EnterKey exactly on that exit.
		node.transform.Translate(-pos);

		//inset to list
		subway.Add(node);

		node.gameObject.name = "Node " + subway.Count;
		return node;
	}

	/// <summary>
	/// Takes a 0-based index, parents the copy under destination and activates it.
	/// </summary>
	private SubwayNode Create(int id, SubwayNode [] source)
	{
		GameObject obj = Instantiate(source[id].gameObject);
		obj.transform.SetParent(destination);
		obj.SetActive(true);

		return obj.GetComponent<SubwayNode>();
	}

	public void Finilize()
	{
		// Both caps are copies of finish. The first cap moves to sibling index 0, so the children
		// run cap, line, cap.
		var first = Create(0, new SubwayNode[]{finish});
		var last = Create(0, new SubwayNode[] { finish });
		first.transform.SetSiblingIndex(0);

		//First
		var to_link = subway[0].transform.FindChild("EnterKey");
		// The first cap is the reverse of Add: its ExitKey joins the line's EnterKey. The last cap
		// joins the way a normal Add does.
		var link_to = first.transform.FindChild("ExitKey");

		//rotate to appropriate rotation
		var rot = to_link.eulerAngles - link_to.eulerAngles;
		var pos = link_to.localPosition;
		first.transform.eulerAngles += rot;

		//move it to appropriate position
		first.transform.position = to_link.position;
		first.transform.Translate( - pos);

		finish1 = first;
		first.gameObject.name = "Endline 1";


		//Last
		to_link = subway[subway.Count - 1].transform.FindChild("ExitKey");
		link_to = last.transform.FindChild("EnterKey");

		//rotate to appropriate rotation
		rot = to_link.eulerAngles - link_to.eulerAngles;
		pos = link_to.localPosition;
		last.transform.eulerAngles += rot;

		//move it to appropriate position
		last.transform.position = to_link.position;
		last.transform.Translate(-pos);

		finish2 = last;
		last.gameObject.name = "Endline 2";
	}

	public void GenerateRandomLine(string[] station_names)
	{
		Clear();

		// Tunnel 4, the first station, then three random tunnels and a station for each further
		// name, and finally tunnel 4. Three names give 2 + 2×4 + 1 = 11 nodes, plus the two caps.
		Add(4, false, tunnels);
		Add(1, false, stations).GetComponent<Station>().name = station_names[0];

		for (int i = 0; i < station_names.Length - 1; i++)
		{
			// Random.Range with int arguments excludes the maximum, so ids run from 1 to
			// tunnels.Length, matching Add's 1-based id.
			Add(UnityEngine.Random.Range(1, tunnels.Length + 1), UnityEngine.Random.value > 0.5f, tunnels);
			Add(UnityEngine.Random.Range(1, tunnels.Length + 1), UnityEngine.Random.value > 0.5f, tunnels);
			Add(UnityEngine.Random.Range(1, tunnels.Length + 1), UnityEngine.Random.value > 0.5f, tunnels);
			// Station numbers that bigCity accepts use station prefab 1; all others use prefab 2.
			var station = Add(bigCity(i + 1) ? 1 : 2, false, stations);
			station.GetComponent<Station>().name = station_names[i + 1];
		}		
		Add(4, false, tunnels);

		Finilize();
	}

	bool bigCity(int ind)
	{
		return (ind == 2 || ind == 6  || ind == 8 || ind == 10  || ind == 14  || ind == 17);
	}

	public void Clear()
	{
		// DestroyImmediate removes the child at once, so childCount drops and the loop can end.
		while (destination.childCount > 0)
			DestroyImmediate(destination.GetChild(0).gameObject);

		subway = null;
	}

	public void Save(string line_name)
	{
		SubwayData.LineInfo info;

		if (DATA.ContainLine(line_name))
		{
			info = DATA[line_name];
		}
		else
		{
			info = new SubwayData.LineInfo();
			info.Name = line_name;
			DATA.Lines.Add(info);
		}

		// Existing nodes and station names are replaced, not merged. Stations are gathered in
		// sibling order, which Load relies on.
		info.Nodes = new List<SubwayData.SubwayNodeGenerationData>();
		info.stations = new List<string>();

		for (int i = 0; i < destination.childCount; i++)
		{
			SubwayNode node = destination.GetChild(i).GetComponent<SubwayNode>();
			info.Nodes.Add(archive(node));
			if (node.type == NodeType.Station)
				info.stations.Add(node.GetComponent<Station>().name);

		}

		LinkNodes();
	}

	public void Load(int id)
	{
		Load(DATA.Lines[id-1].Name);
	}

	public void Load(string line_name)
	{

		Clear();
		var info = DATA[line_name];

		subway = new List<SubwayNode>();

		int counter = -1;

		for (int i = 0; i < info.Nodes.Count; i++)
		{

			GameObject objToGenerate = null;
			switch (info.Nodes[i].type)
			{
				case NodeType.Station:
					// Saved ids are 0-based prefab indices, unlike Add's 1-based ids.
					objToGenerate = stations[info.Nodes[i].id].gameObject;
					break;
				case NodeType.Tunnel:
					objToGenerate = tunnels[info.Nodes[i].id].gameObject;
					break;
				case NodeType.Finish:
					objToGenerate = finish.gameObject;
					break;
			}

			var newObj = GameObject.Instantiate(objToGenerate);

			var node = newObj.GetComponent<SubwayNode>();
			node.name = node.type + " " + (i + 1);
			newObj.transform.SetParent(destination);
			//put to right place
			
			newObj.transform.position = info.Nodes[i].position;
			newObj.transform.eulerAngles = info.Nodes[i].rotation;
			node.inversed = info.Nodes[i].inversed;
			newObj.SetActive(true);
			if (node.type == NodeType.Station)
				node.GetComponent<Station>().name = info.stations[++counter];

			// The first and last saved nodes become the finish caps, matching the layout Finilize
			// produces; all the others go into subway.
			if (i == 0)
				finish1 = node;
			else if (i == info.Nodes.Count - 1)
				finish2 = node;
			else
				subway.Add(node);
			
		}

		LinkNodes();
	}

	SubwayData.SubwayNodeGenerationData archive(SubwayNode node)
	{
		var data = new SubwayData.SubwayNodeGenerationData();
		
		data.type = node.type;		
		data.inversed = node.inversed;
		// The pose is stored in world space, and Load writes it back in world space.
		data.position = node.transform.position;
		data.rotation = node.transform.eulerAngles;

		switch (data.type)
		{
			case NodeType.Station:
				// The prefab index comes from matching RailData references. The last match wins,
				// and id stays 0 if nothing matches.
				for (int i = 0; i < stations.Length; i++)
				{
					if (stations[i].data == node.data)
					{
						data.id = i;
					}
				}
				break;
			case NodeType.Tunnel:
				for (int i = 0; i < tunnels.Length; i++)
				{
					if (tunnels[i].data == node.data)
					{
						data.id = i;
					}
				}
				break;
			case NodeType.Finish:
				data.id = 0;
				break;
		}

		return data;
	}

	public void LinkNodes()
	{
		//Res Subway
		for (int i = 1; i < destination.childCount - 1; i++)
		{
			// Each interior child links to the siblings on either side of it.
			var node = destination.GetChild(i).GetComponent<SubwayNode>();
			node.next = destination.GetChild(i + 1).GetComponent<SubwayNode>();
			node.prev = destination.GetChild(i - 1).GetComponent<SubwayNode>();
		}

		// Each end node has only one neighbour, used as both next and prev. This needs at least
		// two children.
		var first = destination.GetChild(0).GetComponent<SubwayNode>();
		first.next = first.prev = destination.GetChild(1).GetComponent<SubwayNode>();


		var last = destination.GetChild(destination.childCount - 1).GetComponent<SubwayNode>();
		last.next = last.prev = destination.GetChild(destination.childCount - 2).GetComponent<SubwayNode>();


	}

	public void SetStations(string line, string[] stations)
	{
		// Replaces the line's station names. The indexer throws for an unknown line.
		DATA[line].stations.Clear();
		DATA[line].stations.AddRange(stations);
	}
}
