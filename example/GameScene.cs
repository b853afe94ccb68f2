/*
 * Builds the Game scene in code and describes its 3D world as text. Build creates the controller,
 * the event holder and the generator, lets Track lay template pieces on the generator, and then
 * wires the train, doors, camera spots, lights, event props and sound sources into fields of the
 * controller and the event holder. BuildUi then adds the canvas widgets. Every object is made
 * through Ui, so the names given here are the ones Ui.Tap and Ui.SetSlider find and Ui.Screen
 * prints. GameWorld.Describe reads the same objects back when the screen is shown during the Game
 * scene.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Game" scene as the Unity scene holds it: the controller and its generator, the train with
/// its doors, cameras and headlights, the event objects, sounds and the driving UI.
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		var mc = Ui.Add<MainController>("Controller", null);
		var events = Ui.Add<GameEvents>("Events", null);
		var generator = Ui.Add<SubwayGenerator>("Generator", null);
		// The as cast leaves DATA null if the asset is missing or is not a SubwayData.
		generator.DATA = Resources.Load("SubwayData") as SubwayData;
		// An empty root object; GameWorld.Describe counts waiting passengers anywhere beneath it
		// through mc.subway.
		generator.destination = Ui.Obj("Subway", null).transform;
		// Track.Build fills the generator's tunnels, stations and finish with templates kept under
		// an inactive Templates object, so the generator must already exist here.
		Track.Build(generator);

		mc.generator = generator;
		mc.subway = generator.destination;
		mc.events = events;
		mc.t1 = Ui.Obj("t1", null).transform;
		mc.t2 = Ui.Obj("t2", null).transform;
		// A straight curve from 1 at time 0 down to 0.5 at time 1, so 0.5 gives 0.75; the minus
		// curve on the next line rises from 0.5 to 1 instead.
		mc.spd_plus_delta = AnimationCurve.Linear(0, 1, 1, 0.5f);
		mc.spd_minus_delta = AnimationCurve.Linear(0, 0.5f, 1, 1);
		mc.max_speed_delta = 0.3f;
		mc.brake_forece_multipler = 0.2f;

		// The train: doors on both sides, the three views and two headlights.
		mc.player = Ui.Add<MainTrain>("Train", null);
		var train = mc.player.transform;
		var doors = new List<Door>();
		// Makes six doors: indices 0 to 2 sit at x = 1.5 and 3 to 5 at x = -1.5, and z = -6 + 6 *
		// (i % 3) gives -6, 0 and 6 on each side, so door 4 lands at (-1.5, 0, 0).
		for (int i = 0; i < 6; i++)
		{
			var door = Ui.Add<Door>("Door" + i, train);
			door.transform.localPosition = new Vector3(i < 3 ? 1.5f : -1.5f, 0, -6 + 6 * (i % 3));
			door.left = Ui.Obj("Left", door.transform).transform;
			door.right = Ui.Obj("Right", door.transform).transform;
			doors.Add(door);
		}
		mc.player.doors = doors.ToArray();
		// The order matters: GameWorld.Nearest starts from index 0 and keeps the first of equally
		// near spots, and index 2 is rotated below.
		mc.camera_positions = new List<Transform>
		{
			Ui.Obj("CabinView", train, new Vector3(0, 2, 1)).transform,
			Ui.Obj("OutsideView", train, new Vector3(3, 4, -12)).transform,
			Ui.Obj("BackView", train, new Vector3(0, 2, -14)).transform,
		};
		// Turns the back view 180 degrees about the vertical axis so it looks behind the train.
		mc.camera_positions[2].localRotation = Quaternion.Euler(0, 180, 0);
		mc.lights = new[] { Ui.Add<Light>("HeadlightLeft", train), Ui.Add<Light>("HeadlightRight", train) };
		// The headlights start off; the screen reports both as on or off from lights[0] alone.
		foreach (var light in mc.lights) light.enabled = false;
		mc.cam = Ui.Add<Camera>("MainCamera", null);
		// Left at the origin; GameWorld.Describe reports a passing train whenever this object is
		// anywhere but exactly Vector3.zero.
		mc.some_train = Ui.Obj("SomeTrain", null);
		mc.global_light = Ui.Add<Light>("GlobalLight", null);
		var day = Ui.Add<DayAndNight>("DayAndNight", null);
		day.GlobalLight = mc.global_light;

		// Free-ride props, shown by GameEvents when due.
		events.semaphore = Ui.Add<Semaphore>("Semaphore", null, false);
		// The semaphore object starts inactive with the red light shown and the green one hidden;
		// Semaphore.Activate sets both lights again in any case.
		events.semaphore.red_light = Ui.Obj("Red", events.semaphore.transform);
		events.semaphore.green_light = Ui.Obj("Green", events.semaphore.transform, false);
		// Starts inactive; SpeedLimit's Update raises OnBrake only while the sign is active and
		// MainController.Instance.kmh is above its limit.
		events.speed_limit = Ui.Add<SpeedLimit>("SpeedLimit", null, false);
		events.speed_limit.label = Ui.Label("SpeedLimitSign", events.speed_limit.transform);
		// The event holder and the controller share one passing-train object.
		events.some_train = mc.some_train;
		events.Tunnels = Ui.Obj("Tunnels", null);
		// Sprites from Ui.Sprite carry only a name, which is what Ui.Screen prints for a button's
		// image.
		events.speed_lover_spr = Ui.Sprite("speed_lover");
		events.careful_driver_spr = Ui.Sprite("careful_driver");
		events.money_maker_spr = Ui.Sprite("money_maker");
		events.on_target_spr = Ui.Sprite("on_target");
		events.station_collector_spr = Ui.Sprite("station_collector");
		events.cab1 = Ui.Sprite("cabin 1");
		events.cab2 = Ui.Sprite("cabin 2");

		// Every audio source hangs under the Sound object, including the brake and train sounds,
		// which the controller holds rather than the sound controller.
		var sound = Ui.Add<SoundController>("Sound", null);
		sound.enter_station = Ui.Add<AudioSource>("EnterStationSound", sound.transform);
		sound.leave_station = Ui.Add<AudioSource>("LeaveStationSound", sound.transform);
		sound.open_doors = Ui.Add<AudioSource>("OpenDoorsSound", sound.transform);
		sound.close_doors = Ui.Add<AudioSource>("CloseDoorsSound", sound.transform);
		mc.snd_controller = sound;
		mc.brakes_snd = Ui.Add<AudioSource>("BrakesSound", sound.transform);
		mc.train_snd = Ui.Add<AudioSource>("TrainSound", sound.transform);

		// Runs last because the widgets are bound to methods and fields of the controller and
		// event holder filled above.
		BuildUi(mc, events);
	}

	static void BuildUi(MainController mc, GameEvents events)
	{
		var canvas = Ui.Obj("Canvas", null).transform;
		// One Image is shared by both; GameWorld.Describe reports the cabin view while it is
		// enabled.
		mc.cabine = events.cabine = Ui.Add<Image>("Cabine", canvas);
		mc.speedometre = Dial("Speedometer", canvas, 160);
		mc.tahometre = Dial("Tachometer", canvas, 100);
		// Ui.Slide passes the slider itself to the handler on every value change, including
		// changes made by Ui.SetSlider.
		Ui.Slide("Speed", canvas, mc.ChangeSpeed);
		Ui.Slide("Brake", canvas, mc.ChangeBrake);

		// Made without a handler; the SwitchButton component is added afterwards and kept on the
		// controller.
		var reverse = Ui.Btn("Direction", canvas, null);
		mc.revers_direction = reverse.gameObject.AddComponent<SwitchButton>();
		mc.revers_direction.image = reverse.GetComponent<Image>();
		// The button image starts with the forward sprite, so the screen shows "(forward)" before
		// any tap.
		mc.revers_direction.first_sprite = mc.revers_direction.image.sprite = Ui.Sprite("forward");
		mc.revers_direction.second_sprite = Ui.Sprite("backward");
		var doors = Ui.Btn("Doors", canvas, null);
		mc.doors_button = doors.gameObject.AddComponent<ToggleButton>();
		mc.doors_button.image = doors.GetComponent<Image>();
		mc.doors_button.on_sprite = Ui.Sprite("open");
		mc.doors_button.off_sprite = mc.doors_button.image.sprite = Ui.Sprite("closed");
		Ui.Btn("Lights", canvas, mc.Lights);
		Ui.Btn("Camera", canvas, () => mc.SwapCamera());

		mc.minmap = Ui.Add<Minimap>("Minimap", canvas);
		mc.minmap.station_label = Ui.Label("NextStation", mc.minmap.transform);
		mc.minmap.distance_label = Ui.Label("Distance", mc.minmap.transform);
		events.money = Ui.Add<MoneyIndicator>("Money", canvas, false);
		events.money.label = Ui.Label("Coins", events.money.transform);
		events.timer = Ui.Add<Timer>("Timer", canvas, false);
		events.timer.label = Ui.Label("TimeLeft", events.timer.transform);
		events.penalty = Ui.Add<Penalty>("Penalty", canvas, false);
		events.penalty.title_label = Ui.Label("PenaltyTitle", events.penalty.transform);
		events.penalty.amount_label = Ui.Label("PenaltyAmount", events.penalty.transform);

		// Starts hidden, and its listener is added only after the Tutorial component exists,
		// because mc.tutor is still unset when the button is made.
		var tutorial = Ui.Btn("Tutorial", canvas, null, false);
		mc.tutor = tutorial.gameObject.AddComponent<Tutorial>();
		mc.tutor.label = Ui.Label("TutorialText", tutorial.transform);
		tutorial.onClick.AddListener(mc.tutor.Click);

		var achiev = Ui.Add<AchievUnlocked>("Achievement", canvas, false);
		achiev.img = Ui.Add<Image>("AchievementIcon", achiev.transform);
		achiev.name_label = Ui.Label("AchievementName", achiev.transform);
		achiev.level_label = Ui.Label("AchievementLevel", achiev.transform);
		achiev.description_label = Ui.Label("AchievementText", achiev.transform);
		// Hides the achievement panel, then resumes the controller.
		Ui.Btn("AchievementOk", achiev.transform, () => { achiev.gameObject.SetActive(false); mc.Resume(); });
		events.achiev_screen = achiev;

		// The end screens start inactive, so Ui.Screen skips them and their fixed titles until
		// they are shown.
		mc.win_screen = Ui.Obj("WinScreen", canvas, false);
		Ui.Label("WinTitle", mc.win_screen.transform, "MISSION COMPLETE");
		mc.win_reward = Ui.Label("Reward", mc.win_screen.transform);
		Ui.Btn("WinMenu", mc.win_screen.transform, mc.Menu);
		Ui.Btn("WinRestart", mc.win_screen.transform, mc.Restart);
		Ui.Btn("NextLevel", mc.win_screen.transform, mc.NextLevel);
		mc.lose_screen = Ui.Obj("LoseScreen", canvas, false);
		mc.lose_text = Ui.Label("LoseText", mc.lose_screen.transform, "MISSION FAILED");
		Ui.Btn("LoseMenu", mc.lose_screen.transform, mc.Menu);
		Ui.Btn("LoseRestart", mc.lose_screen.transform, mc.Restart);
		Ui.Btn("Upgrades", mc.lose_screen.transform, mc.Upgrades);
		mc.new_line_screen = Ui.Obj("NewLineScreen", canvas, false);
		Ui.Label("NewLineTitle", mc.new_line_screen.transform, "NEW LINE UNLOCKED");
		Ui.Btn("NewLineMenu", mc.new_line_screen.transform, mc.Menu);
		mc.loading_screen = Ui.Obj("Loading", canvas, false);
		Ui.Label("LoadingText", mc.loading_screen.transform, "LOADING...");
	}

	/// <summary>
	/// Mesurer maps value / max_value through Mathf.Lerp from 120 to -120 degrees, so 80 on the 160
	/// speedometer puts the needle at 0 degrees, and Lerp clamps anything over 160 at -120.
	/// </summary>
	static Mesurer Dial(string name, Transform parent, float max)
	{
		var dial = Ui.Add<Mesurer>(name, parent);
		dial.max_value = max;
		dial.arrow = Ui.Obj("Needle", dial.transform).transform;
		dial.label = Ui.Label(name + "Value", dial.transform);
		return dial;
	}
}

/// <summary>
/// What the player sees of the 3D world, beside the UI: signals and signs ahead, the view, the
/// headlights, the daylight, passengers and a passing train.
/// </summary>
public static class GameWorld
{
	public static void Describe(MainController mc, StringBuilder sb)
	{
		var train = mc.player.transform;
		var sem = mc.events.semaphore;
		if (sem.Active)
			sb.AppendLine("semaphore " + (sem.red_light.activeSelf ? "RED" : "GREEN") + ", " + (int)train.InverseTransformPoint(sem.transform.position).z + " m ahead");
		// Outside the cabin, the view is named after the camera spot nearest the camera; the sky
		// figure is the ambient light's red channel only.
		sb.AppendLine("view: " + (mc.cabine.enabled ? "cabin" : Nearest(mc).name) + "; headlights " + (mc.lights[0].enabled ? "on" : "off")
			+ "; daylight " + mc.global_light.intensity.ToString("0.00") + "; sky " + RenderSettings.ambientLight.r.ToString("0.00"));
		int waiting = 0;
		// Counts active Passenger objects at any depth under the subway root.
		foreach (var t in Descendants(mc.subway))
			if (t.gameObject.activeInHierarchy && t.GetComponent<Passenger>() != null) waiting++;
		if (waiting > 0) sb.AppendLine("passengers on the platform: " + waiting);
		if (mc.some_train.transform.position != Vector3.zero) sb.AppendLine("a train passes by");
	}

	/// <summary>
	/// The strict comparison keeps the earlier spot on a tie, and indexing [0] needs at least one
	/// camera spot.
	/// </summary>
	static Transform Nearest(MainController mc)
	{
		var best = mc.camera_positions[0];
		foreach (var spot in mc.camera_positions)
			if (Vector3.Distance(spot.position, mc.cam.transform.position) < Vector3.Distance(best.position, mc.cam.transform.position)) best = spot;
		return best;
	}

	/// <summary>
	/// Yields depth first, each child before its own children, by nesting one iterator per level of
	/// the hierarchy.
	/// </summary>
	static IEnumerable<Transform> Descendants(Transform t)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			yield return t.GetChild(i);
			foreach (var c in Descendants(t.GetChild(i))) yield return c;
		}
	}
}
