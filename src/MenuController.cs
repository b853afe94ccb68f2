/*
 * Drives the main menu. On wake it initializes the shared game data, opens the right panel and
 * unlocks level buttons up to the last reached level. Buttons then write the chosen line and level
 * into StaticData before the game scene is loaded. The line arrows page through groups of line
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
	public static bool load_upgrade;
	static bool first_time_in_menu = true;
	public GameObject Start;
	public GameObject Mode;
	public GameObject Line;
	public GameObject Level;
	public GameObject Upgrades;
	public GameObject Loading;
	public GameObject SelectTrain;
	public LevelButton[] level_buttons;

	public GameObject warning;

	public void Awake()
	{
		StaticData.Init();
		// Upgrades wins if requested, then the start panel on the first visit, then line selection
		// when the current level is 0 (free ride), else the level list.
		GameObject next = load_upgrade ? Upgrades : first_time_in_menu ? Start : StaticData.CurrentLevel == 0 ? Line : Level;
		next.SetActive(true);
		first_time_in_menu = false;
		load_upgrade = false;

		// With LastLevel 3, the first three buttons open as levels 1 to 3.
		for(int i = 0; i < StaticData.LastLevel; i++)
		{
			level_buttons[i].Open();
		}

		RenderSettings.skybox.SetColor("_Tint", new Color(0.5f, 0.5f, 0.5f));
		RenderSettings.ambientLight = new Color( 0.5f, 0.5f, 0.5f );
	}

	public void LoadLevel(LevelButton sender)
	{
		StaticData.CurrentLine = 1;
		StaticData.CurrentLevel = sender.id;
	}

	public string URL;

	public void LoadFreeRide(int line)
	{
		if(StaticData.LastLine < line)
		{
			warning.SetActive(true);
			return;
		}
		StaticData.CurrentLevel = 0;
		StaticData.CurrentLine = line;
		Line.SetActive(false);
		SelectTrain.SetActive(true);
	}

	public void LoadGame()
	{
		Loading.SetActive(true);
		Application.LoadLevelAsync("Game");
	}

	[ContextMenu("Clear")]
	public void Clear()
	{
		PlayerPrefs.DeleteAll();
		Application.LoadLevelAsync("Game");
	}

	public GameObject[] line_groups;
	int line_id;

	public void NextLines(Button sender)
	{
		line_id++;
		// The arrow disables itself when the last group is reached.
		if(line_id == line_groups.Length - 1)
		{
			sender.interactable = false;
		}
		line_groups[line_id - 1].SetActive(false);
		line_groups[line_id].SetActive(true);
	}
	public void PrevLines(Button sender)
	{
		line_id--;
		if(line_id == 0)
		{
			sender.interactable = false;
		}
		line_groups[line_id + 1].SetActive(false);
		line_groups[line_id].SetActive(true);
	}
}
