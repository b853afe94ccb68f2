/*
 * Asset listing subway lines by name. Each line holds its station names and the saved type, prefab
 * index and pose of every node. Name lookups use the first line that matches, and the indexer
 * setter replaces that line in place within Lines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SubwayData : ScriptableObject
{
	[System.Serializable]
	public class SubwayNodeGenerationData
	{
		public NodeType type;
		public int id;
		public bool inversed;
		public Vector3 position;
		public Vector3 rotation;
	}


	[System.Serializable]
	public class LineInfo
	{
		public string Name;
		
		public List<string> stations;

		public int StationsCount { get { return stations.Count; } }

		public List<SubwayNodeGenerationData> Nodes;
	}

	public List<LineInfo> Lines;

	public bool ContainLine(string name)
	{
		var has = Lines.Where(x => x.Name == name).ToArray();
		return has.Length > 0;
	}


	public LineInfo this[string key]
	{
		// First throws when no line has this name; check ContainLine first.
		get { return Lines.First(x => x.Name == key); }
		set { var val = Lines.First(x => x.Name == key); Lines[Lines.IndexOf(val)] = value; }
	}
}
