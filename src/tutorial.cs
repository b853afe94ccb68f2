/*
 * Shows the first-run lesson and the mission briefings as text pages that the player clicks
 * through. Init fills one message list per entry, then ShowText picks the list. Click advances one
 * page. After the last page, the first-run flag is cleared and saved, and a first run started from
 * a level continues into that level's list. Otherwise the panel hides and the game resumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
	public Text label;
	/// <summary>
	/// Indexed by level: parts[0] is the first-run lesson, and parts[n] is the briefing for level
	/// n.
	/// </summary>
	List<string>[] parts;
	int lvl;
	int part;
	/// <summary>
	/// A copy of StaticData.first_time taken in ShowText, so Click can still tell it was a first
	/// run after the static flag is cleared.
	/// </summary>
	bool first_time;

	/// <summary>
	/// Cleared while TypeText runs, so Click ignores input until the text is complete.
	/// </summary>
	bool can_click = true;

	public void Init()
	{
		parts = new List<string>[11];
		parts[0] = new List<string>();
		parts[0].Add("Hello, trainee! I am here to show you how to drive a train.");
		parts[0].Add("Look here. It is a headlight button. And it is a whistle button.");
		parts[0].Add("Turn up the speed lever to start moving.");
		parts[0].Add("To stop the train - just turn down the speed lever.");
		parts[0].Add("And then turn up the brake lever");
		parts[0].Add("Be accurate! Do it very slow. Your train is full of people!");
		parts[0].Add("This button opens and closes the doors.");
		parts[0].Add("Now, turn up the left lever and start moving. Good luck!");

		parts[1] = new List<string>();
		parts[1].Add("We are at Austin Station. Your first task is to drive to Taylor.");
		parts[1].Add("It’s pretty easy, you can do it.");

		parts[2] = new List<string>();
		parts[2].Add("Now you’ll learn how to stop the train without penalty.");
		parts[2].Add("Turn down a speed lever.\nAnd then, turn up the brake.");
		parts[2].Add("Just remember - always use the brake lever very precise.");
		parts[2].Add("You'll see a red stop sign. Stop your train in front of it.");

		parts[3] = new List<string>();
		parts[3].Add("Next lesson. Speed up the train to 70km/h and then stop it at the station. ");

		parts[4] = new List<string>();
		parts[4].Add("Today your task is to drive from City of Mineola to Longview. ");
		parts[4].Add("Watch your time, you have only 2 minutes!");

		parts[5] = new List<string>();
		parts[5].Add("Let’s make it a bit harder.");
		parts[5].Add("Get to Hope Station within 4 minutes.");

		parts[6] = new List<string>();
		parts[6].Add("How are you, driver? Our boss gave you a new task. ");
		parts[6].Add("Reach Poplar Bluff Station within 4 minutes and don’t forget to stop at each station.");

		parts[7] = new List<string>();
		parts[7].Add("I bet that you can’t get to Bagrimovo Station within 5 minutes. It is hard even for me!");

		parts[8] = new List<string>();
		parts[8].Add("Yesterday I achieved a record! I got to Malvern in 5 minutes. Can you beat it?");

		parts[9] = new List<string>();
		parts[9].Add("Good morning.");
		parts[9].Add("Now, your destination point is Hope Station. ");
		parts[9].Add("Drive carefully, I keep an eye on you.");

		parts[10] = new List<string>();
		parts[10].Add("Do you know what is my favourite station? It is St. Louis!");
		parts[10].Add("Drive there within 5 minutes. ");

		ShowText();
	}

	public void ShowText()
	{
		first_time = StaticData.first_time;

		// Free ride after the first run has no briefing, so play resumes without showing the
		// panel.
		if(!first_time && StaticData.CurrentLevel == 0)
		{
			MainController.Instance.Resume();
			return;
		}

		gameObject.SetActive(true);
		// A first run always starts at the lesson, whatever level was chosen.
		lvl = first_time ? 0 : StaticData.CurrentLevel;
		part = 0;
		ShowPart();
	}

	/// <summary>
	/// Types the message out three characters per frame and blocks Click until it ends; ShowText
	/// and Click call ShowPart instead.
	/// </summary>
	IEnumerator TypeText()
	{
		label.text = string.Empty;
		can_click = false;

		string message = parts[lvl][part];
		for(int i = 0; i < message.Length; i += 3)
		{
			// Shows i + 1 characters per step, so a 7-character message appears at lengths 1, 4
			// and 7.
			int len = Mathf.Clamp(i + 1, 0, message.Length);
			label.text = message.Substring(0, len);
			yield return null;
		}
		can_click = true;
	}

	void ShowPart()
	{
		label.text = parts[lvl][part];
	}

	public void Click()
	{
		if(!can_click)
		{
			return;
		}
		part++;
		// Reaching Count means the last page has just been clicked past.
		if(part == parts[lvl].Count)
		{
			if(first_time)
			{
				StaticData.first_time = false;
				StaticData.Save();
			}


			// A first run started from a mission goes on to that mission's tips.
			if(first_time && StaticData.CurrentLevel > 0)
			{
				lvl = StaticData.CurrentLevel;
				part = 0;
				ShowPart();
				// Cleared so the next end of list hides the panel instead of taking this branch
				// again.
				first_time = false;
				return;
			}

			gameObject.SetActive(false);
			MainController.Instance.Resume();
		}
		else
		{
			ShowPart();
		}
	}
}
