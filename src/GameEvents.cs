/*
 * Runs the rules of one mission and reacts to train events pushed from MainController. Init picks
 * the mission: from StaticData when the level is above 0, otherwise a free ride from the line's
 * first station to its last. It then finds the start and finish stations among the subway's
 * children and picks the start node and travel direction. Afterwards MainController calls OnUpdate
 * every frame, OnNextNode for each node entered, and the station callbacks OnEnterStation,
 * OnSignSkipped, OnStopStation and OnLeaveStation, which end the run through the win and lose
 * delegates. In free ride, countdowns spawn semaphores and speed limits whose penalties go through
 * AddGold, which saves the balance and ends the run at zero coins.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameEvents : MonoBehaviour
{
    public Semaphore semaphore;
    public SpeedLimit speed_limit;
    public MoneyIndicator money;
    public Penalty penalty;
    public Timer timer;
    public GameObject some_train;
    public GameObject Tunnels;
    public AchievUnlocked achiev_screen;
    public Sprite speed_lover_spr;
    public Sprite careful_driver_spr;
    public Sprite money_maker_spr;
    public Sprite on_target_spr;
    public Sprite station_collector_spr;

    /// <summary>
    /// Highest km/h seen this run; drives Speed Lover and the max-speed check at the finish
    /// station.
    /// </summary>
    float max_speed_reached;

    /// <summary>
    /// Seconds until the next semaphore or speed limit may appear; only counted down in free ride,
    /// and the spawn itself waits for the next non-Station node once a value reaches 0.
    /// </summary>
    float time_to_next_semaphore;
    float time_to_next_speed_limit;

    Mission mission;
    /// <summary>
    /// True when the finish station comes before the start station in the subway's child order, so
    /// the train travels toward prev nodes.
    /// </summary>
    bool revers_mission;

    SubwayNode start_node;
    Transform subway;

    /// <summary>
    /// Makes OnSignSkipped act once per station; OnLeaveStation resets it.
    /// </summary>
    public bool sign_skiped_this_station;
    /// <summary>
    /// Set when the train stands still short of the stop sign and cleared on entering a station;
    /// while set, a stop earns no On Target credit.
    /// </summary>
    bool miss_stop_on_station;

    public Image cabine;
    public Sprite cab1, cab2;

    /// <summary>
    /// True while the current or next station still needs a proper stop; a stop clears it, and
    /// leaving a station sets it again for the following one.
    /// </summary>
    bool not_stoped_at_station_yet = true;
    /// <summary>
    /// Stays true until the first station is left, so stopping at the starting station earns no
    /// achievement progress.
    /// </summary>
    bool first_node = true;

    /// <summary>
    /// Bound in Init to MainController's Win and Lose, so Init must run before any station
    /// callback.
    /// </summary>
    Action win_method, lose_method;

    MainController MC;

    /// <summary>
    /// line_info is read only when CurrentLevel is 0 or less; in that case it must hold at least
    /// one station.
    /// </summary>
    public void Init(Transform subway, SubwayData.LineInfo line_info = null)
    {
        this.subway = subway;

        MC = MainController.Instance;

        win_method = MC.Win;
        lose_method = MC.Lose;

        if (StaticData.CurrentLevel > 0)
        {
            mission = StaticData.GetMission(StaticData.CurrentLevel);
        }
        else
        {
            mission = new Mission(
                line_info.stations[0],
                line_info.stations[line_info.stations.Count - 1], 0)
            { freeride = true, distance_before_station = true };
        }

        Station start_st = null;
        Station finish_st = null;

        // revers_mission is decided when the finish station is met: if the start has not been seen
        // yet, the finish comes first. For children A, B, C with start C and finish A, A is met
        // while start_st is still null, so the mission runs in reverse.
        for (int i = 0; i < subway.childCount; i++)
        {
            var st = subway.GetChild(i).GetComponent<Station>();
            if (st != null)
            {
                if (st.name == mission.station_finish)
                {
                    revers_mission = start_st == null;
                    finish_st = st;
                }

                if (st.name == mission.station_start)
                {
                    start_st = st;
                }
            }
        }

        start_node = start_st.GetComponent<SubwayNode>();

        // A mission that begins before the station starts one node back against the direction of
        // travel. Reverse travel heads toward prev, so the node behind the train is next.
        start_node = mission.distance_before_station
            ? revers_mission ? start_node.next : start_node.prev
            : start_node;

        if (mission.time_limit_challenge)
        {
            // The timer receives lose_method as its callback for when the limit runs out.
            timer.Init((int)mission.time_limit, lose_method);

        }

        if (mission.freeride)
        {
            InitFreeRide();
        }

        // A mission that starts at the station owes no stop there.
        if (!mission.distance_before_station)
        {
            not_stoped_at_station_yet = false;
        }

        MC.global_light.intensity = StaticData.CurrentLevel == 6 || StaticData.CurrentLevel == 8 || StaticData.CurrentLevel == 10 ? 0 : 0.7f;

        Tunnels.SetActive(StaticData.CurrentLine == 1);
        cabine.sprite = StaticData.SelectedTrain == 2 ? cab2 : cab1;
    }

    void InitFreeRide()
    {
        money.gameObject.SetActive(mission.freeride);
        money.Money = StaticData.gold;

        // Random.Range with ints excludes the maximum, so the first semaphore waits 70 to 109 s
        // and the first speed limit 0 to 69 s.
        time_to_next_semaphore = UnityEngine.Random.Range(70, 110);
        time_to_next_speed_limit = UnityEngine.Random.Range(0, 70);

        // Every overlap hides the semaphore and re-arms it for 40 to 99 s; only passing a red one
        // costs 150 gold and resets Careful Driver to 0.
        semaphore.OnOverlap += is_red =>
        {
            semaphore.Hide();
            time_to_next_semaphore = UnityEngine.Random.Range(40, 100);

            if (is_red)
            {
                AddGold(-150);
                penalty.Show("Semaphore Penalty", 150);
                StaticData.achivments["Careful Driver"].SetValue(0);
            }
        };

        // Braking at a speed limit costs 100 gold, resets Careful Driver and re-arms the next
        // limit 10 to 19 s later.
        speed_limit.OnBrake += () =>
        {
            AddGold(-100);
            penalty.Show("Speed Penalty", 100);
            StaticData.achivments["Careful Driver"].SetValue(0);
            speed_limit.Hide();
            time_to_next_speed_limit = UnityEngine.Random.Range(10, 20);
        };
    }

    public Mission Mission
    {
        get
        {
            return mission;
        }

        set
        {
            mission = value;
        }
    }
    public bool ReversMission { get { return revers_mission; } }
    public SubwayNode StartNode { get { return start_node; } }

    /// <summary>
    /// Only counts down and stops once a timer reaches 0 or below; spawning happens in
    /// FreeRideEventsOnNewNode.
    /// </summary>
    void FreeRideEvents()
    {
        if (!mission.freeride) return;

        if (time_to_next_semaphore > 0)
        {
            time_to_next_semaphore -= Time.deltaTime;
        }

        if (time_to_next_speed_limit > 0)
        {
            time_to_next_speed_limit -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Spawning and clearing only happen when the train enters a node whose type is not Station.
    /// Station nodes are skipped.
    /// </summary>
    void FreeRideEventsOnNewNode(SubwayNode node)
    {
        if (!mission.freeride) return;

        if (node.type == NodeType.Station) return;

        if (time_to_next_semaphore <= 0 && !semaphore.Active)
        {
            // The semaphore goes at the last waypoint of the node in the current direction, that
            // is, at the node's far end.
            semaphore.transform.position = node.transform.TransformPoint(MC.revers ? node.WayPointRevers[node.WayPointRevers.Length - 1] : node.WayPointDirect[node.WayPointDirect.Length - 1]);
            semaphore.Activate(MC.player.transform, UnityEngine.Random.Range(40, 60));
        }


        // An active limit that has run out is hidden and re-armed for 180 to 240 s. A new one
        // needs the node and both neighbours to be non-Station.
        if (time_to_next_speed_limit <= 0)
        {
            if (speed_limit.Active)
            {
                speed_limit.Hide();
                time_to_next_speed_limit = UnityEngine.Random.Range(180, 240);
            }
            else if ((node.type != NodeType.Station && node.prev.type != NodeType.Station) && node.next.type != NodeType.Station)
            {
                speed_limit.Activate();
            }
        }

        // Each non-Station node entered in free ride adds 1 to Careful Driver, and every penalty
        // sets it back to 0. DeltaToNextLevel of 0 selects the final-level message.
        if (StaticData.achivments["Careful Driver"].AddValueAndCheckLevel(1))
        {
            int val = StaticData.achivments["Careful Driver"].DeltaToNextLevel;
            string text = val == 0 ? "GREAT! NOW YOU ARE OFFICIALY CAREFUL DRIVER!" : "DRIVE NEXT " + val + " KM WITHOUT ANY PENALTIES TO UNLOCK NEXT LEVEL";
            achiev_screen.Show(careful_driver_spr, StaticData.achivments["Careful Driver"].Level, text, "CAREFUL DRIVER");
        }
    }

    /// <summary>
    /// Called each frame by MainController outside test mode.
    /// </summary>
    public void OnUpdate()
    {
        if (MC.kmh > max_speed_reached)
        {
            max_speed_reached = MC.kmh;

            var achiv = StaticData.achivments["Speed Lover"];

            // The stored record is raised only when the current speed beats it;
            // AddValueAndCheckLevel(0) then checks for a new level without adding anything.
            if (MC.kmh > achiv.CurrentValue)
            {
                achiv.SetValue((int)MC.kmh);

                if (achiv.AddValueAndCheckLevel(0))
                {
                    int val = achiv.CurrentLevelValue;
                    string text = val == 0 ? "GREAT! YOU ARE QUICK AS THE WIND" : "SPEED UP TO " + val + " KM/H TO UNLOCK NEXT LEVEL";
                    achiev_screen.Show(speed_lover_spr, achiv.Level, text, "SPEED LOVER");
                }
            }
        }

        FreeRideEvents();
    }

    /// <summary>
    /// Called by MainController when the train stands still outside the stop window before the
    /// sign.
    /// </summary>
    public void MissStopOnStation() { miss_stop_on_station = true; }

    public void OnNextNode(SubwayNode node)
    {
        FreeRideEventsOnNewNode(node);
    }

    public void OnEnterStation(Station st)
    {
        miss_stop_on_station = false;
    }

    /// <summary>
    /// Order matters. A just_reach mission wins at the finish sign outside free ride. After that
    /// only a station still owing a stop is judged: free ride charges 200 gold and clears the debt
    /// so OnLeaveStation doesn't charge again, and other missions lose unless can_ignore_stations.
    /// </summary>
    public void OnSignSkipped(Station st)
    {
        if (sign_skiped_this_station) return;

        sign_skiped_this_station = true;

        if (mission.just_reach && st.name == mission.station_finish && !mission.freeride)
        {
            win_method();
            return;
        }

        if (not_stoped_at_station_yet)
        {
            if(mission.just_reach && st.name == mission.station_finish)
            {
                win_method();
                return;
            }
            if (st.name == mission.station_finish && !mission.freeride)
            {
                lose_method();
                return;
            }

            if (mission.freeride)
            {
                AddGold(-200);
                penalty.Show("Station Penalty", 200);
                StaticData.achivments["Careful Driver"].SetValue(0);
                not_stoped_at_station_yet = false;
            }
            else
            {
                if (!mission.can_ignore_stations)
                {
                    lose_method();
                }
            }
        }
    }

    public void OnLeaveStation(Station st)
    {
        // Leaving the finish wins for just_reach or free ride; any other mission that leaves the
        // finish without stopping loses, because a stop there is handled by OnStopStation.
        if (mission.just_reach || mission.freeride)
        {
            if (st.name == mission.station_finish)
            {
                win_method();
                return;
            }
        }

        if (st.name == mission.station_finish && !mission.freeride)
        {
            lose_method();
            return;
        }

        // Same charge-or-lose rule as OnSignSkipped, for a station that was left without a stop
        // and without the sign being reported.
        if (not_stoped_at_station_yet)
        {
            if(mission.freeride)
            {
                AddGold(-200);
                penalty.Show("Station Penalty", 200);
                StaticData.achivments["Careful Driver"].SetValue(0);
                not_stoped_at_station_yet = false;
            }
            else
            {
                if (!mission.can_ignore_stations)
                {
                    lose_method();
                }
            }
            
        }
        // Per-station state is reset so the next station again needs a stop and can again report a
        // skipped sign.
        not_stoped_at_station_yet = true;
        sign_skiped_this_station = false;
        first_node = false;
    }

    public void OnStopStation(Station st)
    {   
        // Any stop inside the window settles this station's stop.
        not_stoped_at_station_yet = false;

        if (!first_node)
        {
            if (StaticData.achivments["Station Collector"].AddValueAndCheckLevel(1))
            {
                int val = StaticData.achivments["Station Collector"].DeltaToNextLevel;
                string text = val == 0 ? "NOW YOU ARE OFFICIALLY STATION COLLECTOR!" : "GREAT! " + val + " STATIONS MORE TO UNLOCK NEXT LEVEL";
                achiev_screen.Show(station_collector_spr, StaticData.achivments["Station Collector"].Level, text, "STATION COLLECTOR");
            }
        }

        if (!first_node)
        {
            // On Target also needs no missed stop, meaning the train did not stand still short of
            // the sign at this station.
            if (!miss_stop_on_station)
            {
                if (StaticData.achivments["On Target"].AddValueAndCheckLevel(1))
                {
                    int val = StaticData.achivments["On Target"].DeltaToNextLevel;
                    string text = val == 0 ? " IMPRESSIVE! YOU A VERY ACCURETE DRIVER!" : "STOP CAREFULLY AT NEXT " + val + " STATIONS TO UNLOCK NEXT LEVEL";
                    achiev_screen.Show(on_target_spr, StaticData.achivments["On Target"].Level, text, "ON TARGET");
                }
            }
            
        }
        

        if (st.name == mission.station_finish)
        {
            // With a max-speed challenge the finish counts only if mission.max_speed was reached
            // at some point during the run; otherwise it is a loss.
            if (mission.max_speed_challenge && max_speed_reached < mission.max_speed)
            {
                lose_method();
                return;
            }

            win_method();
        }
    }

    /// <summary>
    /// The balance is clamped at 0, so gold 120 with val -150 gives 0 rather than -30. Only gains
    /// count toward Money Maker. Each call saves StaticData, and a zero balance in free ride
    /// schedules Lose one second later.
    /// </summary>
    public void AddGold(int val)
    {
        int new_val = Mathf.Clamp(StaticData.gold + val, 0, int.MaxValue);
        StaticData.gold = new_val;

        money.Money = new_val;

        if (val > 0 && StaticData.achivments["Money Maker"].AddValueAndCheckLevel(val))
        {
            int to_next = StaticData.achivments["Money Maker"].DeltaToNextLevel;
            string text = to_next == 0 ? "GREAT! YOU ARE TRUE MONEY MAKER!" : "EARN " + to_next + " COINS MORE TO UNLOCK NEXT LEVEL";
            achiev_screen.Show(money_maker_spr, StaticData.achivments["Money Maker"].Level, text, "MONEY MAKER");
        }

        StaticData.Save();

        if(new_val == 0 && mission.freeride)
        {
            Invoke("Lose", 1);
        }
    }

    /// <summary>
    /// Invoked by name from AddGold; sets the loss reason before calling the lose delegate.
    /// </summary>
    void Lose()
    {
        MC.lose_text.text = "OUT OF COINS";
        lose_method();
    }
}
