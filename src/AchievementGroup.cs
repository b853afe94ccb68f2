/*
 * Places earned achievement views onto slot positions: views with level above zero are gathered,
 * and with none a placeholder label is shown instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementGroup : MonoBehaviour
{
	public Transform[] parents;
	public AchivView[] achievs;

	public GameObject no_achieves_label;

	void OnEnable()
	{
		List<AchivView> achieved = new List<AchivView>();
		foreach(var achiv in achievs)
		{
			if(StaticData.achivments[achiv.key].Level > 0)
			{
				achieved.Add(achiv);
			}
		}
		if(achieved.Count == 0)
		{
			no_achieves_label.SetActive(true);
			return;
		}

		// Layouts are indexed by count minus one: two earned views use parents[1] and that
		// parent's first two children as slots.
		Transform parent = parents[achieved.Count - 1];
		Transform[] poses = new Transform[achieved.Count];
		for(int i = 0; i < parent.childCount; i++)
		{
			poses[i] = parent.GetChild(i);
		}
		for(int i = 0; i < achieved.Count; i++)
		{
			achieved[i].transform.position = poses[i].position;
		}
	}
}
