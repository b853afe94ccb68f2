/*
 * Keeps the map object alive across scene loads, then loads the game scene at start.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
	public GameObject Map;

	void Start()
	{
		DontDestroyOnLoad(Map);
		Application.LoadLevel("Game");
	}
}
