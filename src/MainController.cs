/*
 * Drives the game scene. Start loads the line, lets GameEvents set up the mission (or uses a test
 * start node), scales the motion limits by train and upgrade data, then pauses. Each unpaused
 * frame, Update computes speed from the throttle and brake sliders, checks stopping at a station,
 * moves the player toward the waypoint marker t2, and refreshes gauges, sound and camera before
 * forwarding to GameEvents. The track is a chain of SubwayNode objects with direct and reverse
 * waypoint arrays; ind walks the current array, and LastWPInNode steps to the next node, fires
 * station events and keeps only the current node and its neighbours active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainController : MonoBehaviour
{
    public static float base_speed = 60;
    /// <summary>
    /// Converts move_speed into the km/h shown on the speedometer and used by GameEvents.
    /// </summary>
    public static float kmh_mul = 1.5f;

    /// <summary>
    /// Set in Start before events.Init, which reads it.
    /// </summary>
    public static MainController Instance;

    [Header("Test")]
    public bool test;
    public SubwayNode test_start;

    [Header("Main")]
    public MainTrain player;
    public bool revers;
    /// <summary>
    /// t1 and t2 mark the previous and next waypoint; the player moves toward t2, and t2's rotation
    /// holds the heading the default camera follows.
    /// </summary>
    public Transform t1, t2;
    public Transform subway;
    public GameEvents events;
    public SubwayGenerator generator;

    [Header("Motion")]

    public float max_speed_delta = 1;
    public float brake_forece_multipler = 3;
    public float move_speed = 1, check_dist = 2;
    public AnimationCurve spd_plus_delta;
    public AnimationCurve spd_minus_delta;
    public float max_speed = 60;
    public float revers_speed_devider = 3;
    public float max_brake_speed = 80;

    [Header("UI")]
    public Image cabine;
    public Mesurer tahometre, speedometre;
    public SwitchButton revers_direction;
    public Minimap minmap;
    public GameObject win_screen, lose_screen, new_line_screen;
    public Text win_reward, lose_text;
    public Tutorial tutor;
    public ToggleButton doors_button;
    public GameObject loading_screen;
    
    [Header("Custom")]
    
    public Light[] lights;
    public Light global_light;

    public LayerMask light_on_mask;
    public LayerMask light_off_mask;

    public List<Transform> camera_positions;
    public Camera cam;
    public GameObject some_train;

    public string URL;

    [Header("Sound")]
    public SoundController snd_controller;
    public AudioSource brakes_snd, train_snd;

    /// <summary>
    /// Throttle slider value times max_speed, and brake slider value times max_brake_speed.
    /// </summary>
    float target_speed, brake_speed;

    bool move_back;

    float prev_move_speed;

    /// <summary>
    /// Index into the current node's waypoint array for the current direction.
    /// </summary>
    int ind;

    bool lights_on;

    bool stop_on_station;
    Station station_now;

    /// <summary>
    /// Index into camera_positions; 0 is the cabin view, the only one that shows the cabin overlay.
    /// </summary>
    int cam_pos_id;

    SubwayNode node;

    bool doors_were_closed_on_this_station;

    float calculated_rotate_speed;

    bool pause;

    private void Start()
    {
        // Runs first because everything below reads StaticData.
        StaticData.Init();

        Instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        revers_direction.OnClick += ChangeDirection;
        doors_button.OnClick += OpenDoors;

        generator.Load(StaticData.CurrentLine);

        if (test)
        {
            
            // Test mode skips GameEvents.Init and starts at test_start with a mission that
            // tolerates skipped stations.
            events.Mission = new Mission("", "", 0) { can_ignore_stations = true };
            InitTrain(test_start);
        }
        else
        {
            events.Init(subway, generator.DATA.Lines[StaticData.CurrentLine-1]);
            revers = events.ReversMission;
            node = events.StartNode;
            InitTrain(events.StartNode);
        }

        

        // Engine base value scales acceleration. max_speed also grows with the engine upgrade
        // percent and is capped at 155 / kmh_mul so the speedometer never exceeds 155 km/h. For
        // example, 60 × 1.2 × 1.2 = 86.4, under the cap of 103.3, which reads 129.6 km/h.
        max_speed_delta = max_speed_delta * StaticData.trains[StaticData.SelectedTrain].base_val[UpgradeType.Engine];
        max_speed = Mathf.Clamp(max_speed * StaticData.trains[StaticData.SelectedTrain].base_val[UpgradeType.Engine] * (1+(StaticData.Upgrades[StaticData.SelectedTrain][UpgradeType.Engine].Value / 100f)), 0, 155 / kmh_mul);
        brake_forece_multipler *= StaticData.trains[StaticData.SelectedTrain].base_val[UpgradeType.Engine] * (1 + (StaticData.Upgrades[StaticData.SelectedTrain][UpgradeType.Brakes].Value / 100f));

        // The scene starts paused; nothing moves until Resume.
        Pause();

        tutor.Init();

        HideUnusedNodes();
    }

    /// <summary>
    /// Deactivates every node, then reactivates the current node and both neighbours; needs prev
    /// and next to exist.
    /// </summary>
    void HideUnusedNodes()
    {
        for (int i = 0; i < subway.childCount; i++)
        {
            subway.GetChild(i).gameObject.SetActive(false);
        }

        node.gameObject.SetActive(true);
        node.prev.gameObject.SetActive(true);
        node.next.gameObject.SetActive(true);
    }

    void InitTrain(SubwayNode start_node)
    {
        

        node = start_node;

        ind = 0;

        // Prepares passenger spots on the start station, or on the next node if that is a station.
        Station st = node.GetComponent<Station>();

        if (st != null)
        {
            station_now = st;
            station_now.InitSpots(!revers, (int)StaticData.Upgrades[StaticData.SelectedTrain][UpgradeType.Capacity].Value);
            minmap.AddStation(0, station_now.name);
        }
        else
        {
            if (NextNode.GetComponent<Station>() != null)
            {
                st = NextNode.GetComponent<Station>();
                st.InitSpots(!revers, (int)StaticData.Upgrades[StaticData.SelectedTrain][UpgradeType.Capacity].Value);
            }
        }

        if (!events.Mission.distance_before_station && station_now != null)
        {
            snd_controller.EnterStation();
            Vector3[] wp = revers ? node.WayPointRevers : node.WayPointDirect;

            // Starting at a station moves ind to the first waypoint within 5 units of the stop
            // sign. The loop stops at Length - 2 so that ind + 1 stays a valid index for t2.
            while ((ind < (wp.Length - 2)) &&
                Vector3.Distance(
                station_now.transform.TransformPoint(wp[ind]),
                station_now.GetStopSign(!revers).transform.position) > 5)
            {
                ind++;
            }
        }

        t1.position = node.transform.TransformPoint(revers ? node.WayPointRevers[ind] : node.WayPointDirect[ind]);
        t2.position = node.transform.TransformPoint(revers ? node.WayPointRevers[ind + 1] : node.WayPointDirect[ind + 1]);

        player.Init(t1, t2);

        SelectNextWP();

        cam.transform.position = player.transform.position + Vector3.up * player.heigth;
        cam.transform.rotation = player.transform.rotation;
    }

    /// <summary>
    /// Speed is computed first so the station check, motion and gauges all use this frame's speed.
    /// </summary>
    private void Update()
    {
        if (pause) return;

        CalkulateSpeed();
        CheckStopOnStation();
        Motion();
        Mesurers();
        DebugMethod();
        Sounds();
        CameraUpdate();

        if (!test) events.OnUpdate();

    }

    void CalkulateSpeed()
    {
        // Faster trains switch waypoints from farther away: speed 100 gives 5, and anything at 20
        // or below gives 1.
        check_dist = Mathf.Clamp(move_speed / 20, 1, 8);

        prev_move_speed = move_speed;

        float move_speed_abs = Mathf.Abs(move_speed);

        float _target_speed = Mathf.Clamp(target_speed - brake_speed, 0, max_speed);

        // Extra deceleration applies only when the brake exceeds the throttle. With target 0,
        // brake 80, max_brake_speed 80 and multiplier 3, it adds (1 + 1) × 3 = 6 per frame.
        float brake_multipler = target_speed - brake_speed < 0 ? ((1f + Mathf.Abs((target_speed - brake_speed) / max_brake_speed)) * brake_forece_multipler) : 0;

        if (move_back)
        {
            // Reverse targets a third of the forward speed.
            _target_speed /= 3;
        }

        // Acceleration and deceleration are applied per frame and are not scaled by deltaTime.
        if (_target_speed > move_speed_abs)
        {
            float val = SpdPlusDelta;

            if (move_back)
            {
                val /= revers_speed_devider;
            }

            move_speed_abs += val;
        }
        else
        {
            move_speed_abs -= (SpdMinusDelta + brake_multipler);
        }

        if (move_back)
        {
            move_speed_abs *= -1;
        }

        // Going forward with zero throttle, a speed below one step snaps to 0 instead of hovering
        // near it.
        if (_target_speed == 0 && move_speed_abs < max_speed_delta && !move_back)
        {
            move_speed_abs = 0;
        }

        move_speed = move_speed_abs;

        // Rotation speed is interpolated from the player's minimum to maximum camera rotation
        // speed by move_speed / max_speed.
        calculated_rotate_speed = (player.max_cam_rotation_speed - player.min_cam_rotation_speed) * (move_speed / max_speed) + player.min_cam_rotation_speed;
    }

    void CameraUpdate()
    {
        // While stopped at a station the station camera stays fixed.
        if (stop_on_station) return;

        cam.transform.position = camera_positions[cam_pos_id].position;

        if (CameraIsDefault)
        {
            // The cabin camera turns toward t2's heading, other cameras toward their own spot's
            // rotation; a turn happens only when the yaw difference is larger than
            // calculated_rotate_speed.
            if (Mathf.Abs(cam.transform.eulerAngles.y - t2.eulerAngles.y) > calculated_rotate_speed)
            {
                cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, t2.rotation, Time.deltaTime * calculated_rotate_speed);
            }
        }
        else
        {
            if (Mathf.Abs(cam.transform.eulerAngles.y - camera_positions[cam_pos_id].eulerAngles.y) > calculated_rotate_speed)
                cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, camera_positions[cam_pos_id].rotation, Time.deltaTime * calculated_rotate_speed);
        }
    }



    void Sounds()
    {
        // Brake noise starts above speed 20 with the brake over 60% and stops below speed 3 or
        // under 50%, so the 50 to 60% band doesn't toggle it every frame. Volume is the larger of
        // the speed ratio and the brake ratio.
        if (move_speed > 20 && brake_speed > max_brake_speed * 0.6f && !brakes_snd.isPlaying)
        {
            brakes_snd.Play();
            brakes_snd.volume = Mathf.Max((move_speed / max_speed), (brake_speed / max_brake_speed));
        }

        if (move_speed < 3 || brake_speed < max_brake_speed * 0.5f)
        {
            if (brakes_snd.isPlaying) brakes_snd.Stop();
        }


        if (move_speed < 0.1f)
        {
            train_snd.volume = 0;
        }
        else
        {
            train_snd.volume = 1;
            // Engine pitch follows the speed ratio, kept between 0.6 and 1.
            train_snd.pitch = Mathf.Clamp(move_speed / max_speed, 0.6f, 1);
        }
    }

    void Motion()
    {
        if (move_speed <= 0.1f) return;

        float t_dist = Vector3.Distance(player.transform.position, t2.position);

        // The step is never longer than the distance to t2, so the player can't overshoot the
        // marker.
        player.Move(Mathf.Min(t_dist, move_speed * Time.deltaTime), t2);

        // The target advances when the train is within check_dist of t2 or t2 is already behind it
        // (local z at 0 or below).
        if (t_dist < check_dist || player.transform.InverseTransformPoint(t2.position).z <= 0)
            next_target();
    }

    void CheckStopOnStation()
    {
        // Only Station nodes are station platforms here, so station_now is set.
        if (node.type != NodeType.Station) return;

        // Moving off after a stop returns to the cabin camera and removes the station spot added
        // in PlayerStopedOnStation.
        if (stop_on_station && move_speed >= 0.1f)
        {
            stop_on_station = false;
            SwapCamera(0);
            camera_positions.RemoveAt(camera_positions.Count - 1);
            return;
        }

        float dist = Vector3.Distance(player.transform.position, station_now.GetStopSign(!revers).transform.position);

        // Outside the stop window, a sign behind the train counts as skipped, and standing still
        // in front of it counts as a missed stop.
        if (dist > station_now.stop_distance_offset)
        {
            if (player.transform.InverseTransformPoint(station_now.GetStopSign(!revers).transform.position).z < 0)
            {
                events.OnSignSkipped(station_now);
            }
            else if (move_speed <= 0.1f)
            {
                events.MissStopOnStation();
            }
        }

        if (move_speed >= 0.1f) { return; }

        // A stop counts only at speed below 0.1 inside stop_distance_offset, and only once per
        // stop.
        if (!stop_on_station && dist < station_now.stop_distance_offset)
        {
            PlayerStopedOnStation();
        }
    }

    void PlayerStopedOnStation()
    {
        stop_on_station = true;

        // The station's camera spot is appended temporarily, so camera cycling can reach it only
        // while stopped.
        camera_positions.Add(station_now.GetCameraSpot(!revers));
        SwapCamera(camera_positions.Count - 1);
        station_now.GetStopSign(!revers).SetActive(false);
        events.OnStopStation(station_now);
    }

    void DebugMethod()
    {
        Debug.DrawLine(t1.position, t2.position, Color.yellow);
    }

    public float kmh { get { return move_speed * kmh_mul; } }

    bool CameraIsDefault { get { return cam_pos_id == 0; } }

    void Mesurers()
    {
        speedometre.Value = kmh;

        // The tachometer shows this frame's speed gain relative to max_speed_delta, scaled to the
        // gauge maximum; otherwise it falls by max_speed_delta per frame while above 1.
        if (move_speed > prev_move_speed)
        {
            tahometre.Value = ((move_speed - prev_move_speed) / max_speed_delta) * tahometre.max_value;
        }
        else
        {
            if (tahometre.Value > 1)
                tahometre.Value -= max_speed_delta;
        }

        // An empty minimap gets the current station once it is within 500 units; after that the
        // minimap is advanced by the distance travelled each frame.
        if (minmap.Empty)
        {
            //Станция которая сейчас перед нами (перед игроком)
            float dist = 500;

            if (station_now != null)
            {
                //Расстояние до ближайшей станции
                if ((dist = Vector3.Distance(station_now.GetStopSign(!revers).transform.position, player.transform.position)) < 500)
                {
                    minmap.AddStation(dist, station_now.name);
                }
            }
        }
        else
        {
            minmap.OnTrainMove(move_speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// The curve is sampled at the fraction of max_speed reached; only acceleration gets the engine
    /// upgrade bonus.
    /// </summary>
    float SpdPlusDelta { get { return ((spd_plus_delta.Evaluate(Mathf.Abs(move_speed) / max_speed)) * max_speed_delta) * (1 + StaticData.Upgrades[StaticData.SelectedTrain][UpgradeType.Engine].Value / 100f); } }
    float SpdMinusDelta { get { return (spd_minus_delta.Evaluate(Mathf.Abs(move_speed) / max_speed)) * max_speed_delta; } }

    #region BUTTON EVENTS

    /// <summary>
    /// A boarding passenger pays 10 gold in free ride; the passenger is cleared in every mode.
    /// </summary>
    public void OnPassangerEntered(Passenger man)
    {
        if (events.Mission.freeride)
        {
            events.AddGold(10);
        }

        man.Clear();
    }

    /// <summary>
    /// Puts some_train at the start of the waypoint array opposite to the player's direction, in
    /// node-local space, and moves it at 40 units/s until it is within 10 units of that array's
    /// end. It is then parked at the world origin.
    /// </summary>
    IEnumerator StartRandomTrain(SubwayNode node_to_ride)
    {
        Vector3 start_local_pos = !revers ? node_to_ride.WayPointRevers[0] : node_to_ride.WayPointDirect[0];
        Vector3 end_local_pos = !revers ? node_to_ride.WayPointRevers[node_to_ride.WayPointRevers.Length - 1] : node_to_ride.WayPointDirect[node_to_ride.WayPointDirect.Length - 1];

        some_train.transform.SetParent(node_to_ride.transform);
        some_train.transform.localPosition = start_local_pos;
        some_train.transform.localRotation = Quaternion.LookRotation(end_local_pos - some_train.transform.localPosition);

        while (Vector3.Distance(some_train.transform.localPosition, end_local_pos) > 10)
        {
            some_train.transform.localPosition =
                Vector3.MoveTowards(some_train.transform.localPosition, end_local_pos, 40 * Time.deltaTime);
            
            yield return null;
        }

        some_train.transform.position = Vector3.zero;
    }

    void next_target()
    {
        t1.position = t2.position;
        SelectNextWP();
    }


    /// <summary>
    /// With 5 waypoints the last index is 4: when ind is 3, ind + 1 reaches 4, so the train moves
    /// to the next node; otherwise t2 takes waypoint ind + 1.
    /// </summary>
    void SelectNextWP()
    {
        if (ind + 1 >= ((revers ? node.WayPointRevers.Length - 1 : node.WayPointDirect.Length - 1)))
        {
            LastWPInNode();
        }
        else
        {
            t2.position = node.transform.TransformPoint(revers ? node.WayPointRevers[ind + 1] : node.WayPointDirect[ind + 1]);
        }

        // Waypoints already behind the train are skipped recursively; the innermost call sets t2
        // and ind.
        if (player.transform.InverseTransformPoint(t2.position).z <= 0)
        {
            // Waypoints already behind the train are skipped; ind grows by one per recursion level
            // before the final increment below.
            ind++;
            SelectNextWP();
            return;
        }
        


        t2.rotation = Quaternion.LookRotation(t2.position - t1.position);
        player.transform.rotation = Quaternion.Slerp(player.transform.rotation, t2.rotation, Time.deltaTime * calculated_rotate_speed);

        ind++;
    }


    /// <summary>
    /// Direction decides which neighbour is ahead; PrevNode is its mirror.
    /// </summary>
    SubwayNode NextNode
    {
        get
        {
            return revers ? node.prev : node.next;
        }
    }


    SubwayNode PrevNode
    {
        get
        {
            return revers ? node.next : node.prev;
        }
    }

    void LastWPInNode()
    {

        // At a Finish node the direction flips before stepping, so NextNode turns back along the
        // chain.
        if (node.type == NodeType.Finish)
        {
            revers = !revers;
        }
   

        node = NextNode;

        // Entering a Station node means arriving at a station. Leaving one means the node just left
        // was a Station.
        if (node.type == NodeType.Station)
        {
            StationReached();
        }
        else if (PrevNode.type == NodeType.Station)
        {
            LeaveStation();
        }

        // Spots on a station are prepared one node in advance, before the train enters it.
        var ns = NextNode;

        if (ns.type == NodeType.Station)
        {
            var st = ns.GetComponent<Station>();
            st.InitSpots(!revers, (int)StaticData.Upgrades[StaticData.SelectedTrain][UpgradeType.Capacity].Value);
        }

        // Waypoint 0 sits where the previous node ended, so t2 starts at waypoint 1.
        ind = 0;
        t2.position = node.transform.TransformPoint(revers ? node.WayPointRevers[ind + 1] : node.WayPointDirect[ind + 1]);

        events.OnNextNode(node);

        HideUnusedNodes();

        // A node whose data log contains this tag sends the oncoming train through it.
        if (node.data.log.Contains("some_train_enable"))
        {
            StartCoroutine(StartRandomTrain(node));
        }
    }


    void StationReached()
    {
        station_now = node.GetComponent<Station>();
        events.OnEnterStation(station_now);
        // Only the stop sign for the current direction is shown.
        station_now.GetStopSign(!revers).SetActive(true);
        snd_controller.EnterStation();
    }

    void LeaveStation()
    {

        if (station_now == null) return;

        float dist = Vector3.Distance(player.transform.position, station_now.GetStopSign(!revers).transform.position);

        // The sign is reported as skipped only if it is behind the train and outside the stop
        // window; GameEvents ignores repeats for the same station.
        if (player.transform.InverseTransformPoint(station_now.GetStopSign(!revers).transform.position).z < 0 && dist > station_now.stop_distance_offset)
        {
            events.OnSignSkipped(station_now);
        }

        events.OnLeaveStation(station_now);

        doors_were_closed_on_this_station = false;
        station_now = null;
        snd_controller.LeaveStation();
    }

    public void Win()
    {
        events.achiev_screen.gameObject.SetActive(false);

        // In free ride, Win only unlocks the next line when the player is on the newest line and
        // that is below 8; otherwise it returns without showing a screen or pausing.
        if (events.Mission.freeride)
        {
            if (StaticData.CurrentLine == StaticData.LastLine && StaticData.LastLine < 8)
            {
                new_line_screen.SetActive(true);
                StaticData.LastLine++;
            }
            else return;
        }
        else
        {
            win_screen.SetActive(true);

            if (StaticData.CurrentLevel == StaticData.LastLevel && StaticData.LastLevel < 10)
            {
                StaticData.LastLevel++;
            }

            win_reward.text = events.Mission.reward.ToString();
            // A level win adds the mission reward to the saved gold and unlocks the next level, up
            // to 10.
            StaticData.gold += events.Mission.reward;
        }

        StaticData.Save();

        MIBEVO_Show.Instance.ShowNow();

        Pause();
    }

    public void Lose()
    {
        events.achiev_screen.gameObject.SetActive(false);

        lose_screen.SetActive(true);

        StaticData.Save();

        MIBEVO_Show.Instance.ShowNow();

        Pause();
    }

    public void Pause()
    {
        // Pausing both stops Update through the flag and freezes scaled time; Resume undoes both.
        pause = true;
        Time.timeScale = 0;
    }

    public void Resume()
    {
        pause = false;
        Time.timeScale = 1;
    }

    public void Menu()
    {
        // Resume first, so time is not left at scale 0 when the scene loads.
        Resume();
        StaticData.Save();
        loading_screen.SetActive(true);
        Application.LoadLevelAsync("Menu");
    }

    public void Upgrades()
    {
        MenuController.load_upgrade = true;
        Menu();
    }

    public void Restart()
    {
        Resume();
        StaticData.Save();
        loading_screen.SetActive(true);
        Application.LoadLevelAsync("Game");
    }

    public void NextLevel()
    {
        // The level number never goes past 10.
        if (StaticData.CurrentLevel < 10)
        {
            StaticData.CurrentLevel++;
        }

        Resume();
        StaticData.Save();
        loading_screen.SetActive(true);
        Application.LoadLevelAsync("Game");
    }

    #region CUSTOM

    public void OpenDoors(ToggleButton sender)
    {
        // Away from a stopped station, a press can only close open doors; an open request is
        // refused and the toggle stays off.
        if (station_now == null || !stop_on_station)
        {
            if (!sender.IsOn)
            {
                sender.IsOn = false;
                return;
            }
        }

        sender.IsOn = !sender.IsOn;

        if (sender.IsOn)
        {
            snd_controller.OpenDoors();
            station_now.GoToTrain(!revers, player);
        }
        else
        {
            if (station_now != null)
            {
                station_now.DoorsClosed(!revers);
            }

            // In free ride the callback marks the doors as closed for this station; LeaveStation
            // clears the mark.
            snd_controller.CloseDoors(() =>
            {
                if (!doors_were_closed_on_this_station && events.Mission.freeride)
                {
                    doors_were_closed_on_this_station = true;
                }
            });
        }
    }

    public void ChangeSpeed(Slider speed_slider)
    {
        target_speed = speed_slider.value * max_speed;
    }

    public void ChangeBrake(Slider brake_slider)
    {
        brake_speed = brake_slider.value * max_brake_speed;
    }

    public void ChangeDirection(SwitchButton sender)
    {
        // Direction changes only when the train is almost stopped.
        if (Mathf.Abs(move_speed) >= 0.1f)
            return;
        move_back = !move_back;
        sender.Switch();
    }

    public void Lights()
    {
        lights_on = !lights_on;

        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].enabled = lights_on;
        }
    }

    /// <summary>
    /// -1 cycles to the next spot, wrapping to 0 at the end and skipping the last spot while the
    /// player is in a tunnel. -2 acts only when the current camera is 2 and then cycles. Any other
    /// value selects that spot directly.
    /// </summary>
    public void SwapCamera(int id = -1)
    {
        if (id == -2 && cam_pos_id != 2) return; //disable back camera

        if (id < 0)
        {
            cam_pos_id++;
            if (cam_pos_id >= camera_positions.Count || (cam_pos_id >= camera_positions.Count - 1 && player.in_tunnel))
            {
                cam_pos_id = 0;
            }
        }
        else
        {
            cam_pos_id = id;
        }

        cabine.enabled = CameraIsDefault;

        cam.transform.parent = transform;

        cam.transform.position = camera_positions[cam_pos_id].position;
        cam.transform.rotation = camera_positions[cam_pos_id].rotation;
    }
    #endregion
    #endregion
}
