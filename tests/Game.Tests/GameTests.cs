/*
 * Drives whole levels through Play sessions and checks the scene, PlayerData and the printed log
 * after each scripted step. Each case opens its own Play in a using block and enters a level
 * either directly with Level or through the garage with Garage. It then feeds Run
 * newline-separated commands such as click, frames, enter, exit and hit, and reads results back
 * through the static Play.Find, Get, Text and Active helpers. Several cases set PlayerData or
 * component fields directly between steps to reach a state quickly.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Looked up afresh on each read, so it follows whichever level is loaded after a restart or
    /// Next.
    /// </summary>
    static TaskController Zone { get { return Play.Get<TaskController>("Zone"); } }

    [Fact]
    public void LevelStart()
    {
        using (Play play = new Play().Level("Story", 3))
        {
            GameManager gm = GameManager.instance;
            Assert.Equal(CarType.MAZ_Timber, gm.playerCar.type);
            Assert.False(Play.Find("Cars/UAZ").activeSelf);
            Assert.Equal(Play.Find("Point 3").transform.position, gm.playerTransform.position);
            Assert.Equal(Play.Find("Point 4").transform.position, Play.Find("Zone").transform.position);
            // Level 3 maps to story index 2, and the running task is asserted not to be that same
            // instance.
            Assert.NotSame(Zone.story[2], Zone.currentTask);
            Assert.Equal(0f, Zone.story[2].radius);
            Assert.Equal("Carry the logs to the sawmill\nDo not lose any", Play.Text("Message/Text"));
            Assert.True(Play.Active("MAZ_Timber/Logs"));
            Assert.False(Play.Get<Button>("LogSwitch").interactable);
            Assert.Equal("1500", Play.Text("Canvas/Gold"));
            Assert.Same(gm.playerTransform, Play.Get<RCCCarCamera>("Camera").playerCar);
            Assert.False(gm.playerCar.GetComponent<KostilBody>().isBot);
            Assert.True(Play.Active("MAZ_Timber/DirtParticles/Dirt1"));
            Assert.False(Play.Active("MAZ_Timber/DirtParticles/Dirt2"));
        }
        using (Play play = new Play().Garage("Story", 4))
        {
            // Set in the garage before Go loads the level; the asserts then expect accelerometer
            // steering on the spawned truck, plus headlights and the barrel load.
            PlayerData.steeringType = 2;
            play.Run("click Go\nframes 6");
            RCCCarControllerV2 car = Play.Get<RCCCarControllerV2>("Cars/KAMAZ_FuelTruck");
            Assert.True(car.headLightsOn);
            Assert.True(car.useAccelerometerForSteer);
            Assert.True(Play.Active("KAMAZ_FuelTruck/Barrels"));
        }
        using (Play play = new Play().Level("Story", 5))
        {
            // Story level 5 starts with the UAZ already carried: active, joined to the Evacuator's
            // FixedJoint and marked as a bot, while the Evacuator stays the player's.
            Assert.True(Play.Active("EvacuatedUAZ"));
            Assert.False(Play.Find("EvacuatedKAMAZ").activeSelf);
            Assert.Same(Play.Get<Rigidbody>("EvacuatedUAZ"), Play.Get<FixedJoint>("Cars/Evacuator").connectedBody);
            Assert.True(Play.Get<KostilBody>("EvacuatedUAZ").isBot);
            Assert.False(Play.Get<KostilBody>("Cars/Evacuator").isBot);
        }
    }

    [Fact]
    public void Win()
    {
        using (Play play = new Play().Level("Story", 1).Run("enter UAZ Zone\nframes 30"))
        {
            Assert.True(Play.Active("WinScreen"));
            // Thirty frames in, the reward text is still counting up, so only a range is checked,
            // yet gold, its PlayerPrefs copy and story progress already hold the full result: 1500
            // + 100 = 1600, and the highest story level is 2.
            Assert.InRange(int.Parse(Play.Text("WinScreen/Reward")), 1, 99);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(1600, PlayerData.Gold);
            Assert.Equal("1600", Play.Text("Canvas/Gold"));
            Assert.Equal(1600, PlayerPrefs.GetInt("GoldCurrent"));
            Assert.Equal(2, PlayerData.highestLevelStory);
            Assert.Equal("win", Play.Get<AudioSource>("AudioManager").lastOneShot);
            Assert.Contains("Ad: interstitial shown", play.Lines);
            // No RateUs line after this first win; one is expected only after the second win
            // below.
            Assert.DoesNotContain(play.Lines, l => l.StartsWith("RateUs"));
            Assert.False(Play.Active("Canvas/CommonGUI"));
            // Seventy frames in all let the reward text reach its final 100.
            play.Run("frames 40");
            Assert.Equal("100", Play.Text("WinScreen/Reward"));
            // Next loads story level 2, and entering its Zone with the UAZ wins again, raising the
            // highest story level to 3.
            play.Run("click WinScreen/Next\nframes 6\nenter UAZ Zone");
            Assert.Contains(play.Lines, l => l.StartsWith("RateUs"));
            Assert.Equal(3, PlayerData.highestLevelStory);
        }
    }

    [Fact]
    public void Lose()
    {
        using (Play play = new Play().Level("Story", 1).Run("enter UAZ Cliff"))
        {
            Assert.True(Play.Active("LoseScreen"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("fail", Play.Get<AudioSource>("AudioManager").lastOneShot);
            // Restart clears the lose screen, and a second cause, the Water trigger, must bring it
            // back in the restarted level.
            play.Run("click LoseScreen/Restart\nframes 6");
            Assert.False(Play.Active("LoseScreen"));
            play.Run("enter UAZ Water");
            Assert.True(Play.Active("LoseScreen"));
        }
        using (Play play = new Play().Level("Story", 3).Run("exit Log1 MAZ_Timber/Bed\nframes 100"))
        {
            // A log leaving the bed does not lose the level at once: there is no lose screen after
            // 100 frames (about 1.67 s at 1/60 s) but one after 125 (about 2.08 s), and LostLog
            // stays hidden for this cause.
            Assert.False(Play.Active("LoseScreen"));
            play.Run("frames 25");
            Assert.True(Play.Active("LoseScreen"));
            Assert.False(Play.Active("LostLog"));
        }
        using (Play play = new Play().Level("Story", 3))
        {
            Play.Find("FullUral").transform.position = Play.Find("Cars/Evacuator").transform.position;
            play.Run("frames 1");
            // With FullUral moved onto the Evacuator and one frame run, the Rope line is on; a
            // collision of Log2 with Terrain then turns it off and shows LostLog on the lose
            // screen.
            Assert.True(Play.Get<LineRenderer>("Rope").enabled);
            Engine.Collide(Play.Find("Log2"), Play.Find("Terrain"), 1);
            Assert.False(Play.Get<LineRenderer>("Rope").enabled);
            Assert.True(Play.Active("LoseScreen/LostLog"));
        }
    }

    [Fact]
    public void TimeLimit()
    {
        using (Play play = new Play().Level("Career", 2))
        {
            Assert.Equal("02:00", Play.Text("TimerText"));
            Assert.True(Play.Active("TimerIcon"));
            // 61 frames of 1/60 s are just over one second, so 02:00 reads 01:59; 7300 more frames
            // (about 121.7 s) then run it down to 00:00 and the lose screen.
            play.Run("frames 61");
            Assert.Equal("01:59", Play.Text("TimerText"));
            play.Run("frames 7300");
            Assert.Equal("00:00", Play.Text("TimerText"));
            Assert.True(Play.Active("LoseScreen"));
        }
        using (Play play = new Play().Level("Story", 4))
        {
            // Story levels show their limit in StoryTimerText and keep the career TimerText
            // hidden.
            Assert.Equal("02:00", Play.Text("StoryTimerText"));
            Assert.False(Play.Active("TimerText"));
        }
        using (Play play = new Play().Level("Career", 10).Run("hit Evacuator FullUral 8"))
        {
            Timer timer = Play.Get<Timer>("Canvas/Timer");
            // After the hit of 8 the timer reads 90, and a '-30 sec' popup comes from the Pool.
            Assert.Equal(90f, timer.residualTime);
            TextMesh popup = Play.Find("Pool/Popup").GetComponentInChildren<TextMesh>();
            Assert.Equal("-30 sec", popup.text);
            // The hit of 9 straight after costs nothing, because 300 frames (5 s) take 90 to
            // exactly 85 and the hit of 6 also costs nothing; the hit of 7 then takes 30 more,
            // down to 55.
            play.Run("hit Evacuator FullUral 9\nframes 300\nhit Evacuator FullUral 6");
            Assert.Equal(85f, timer.residualTime);
            play.Run("hit Evacuator FullUral 7");
            Assert.Equal(55f, timer.residualTime);
        }
    }

    [Fact]
    public void PauseRestartMenuNext()
    {
        using (Play play = new Play().Level("Story", 1).Run("click Pause"))
        {
            Assert.Equal(0f, Time.timeScale);
            play.Run("click Play");
            Assert.Equal(1f, Time.timeScale);
            // Restarting from the pause menu must also put timeScale back to 1.
            play.Run("click Pause\nclick CommonGUI/Restart\nframes 1");
            Assert.Equal(1f, Time.timeScale);
            // One frame into the restart the loading bar is part-way; five more frames finish the
            // load on story level 1, whose Zone ID is 0, one below the level number.
            Assert.InRange(Play.Get<LoadingScreen>("Canvas/Loading").value, 0.1f, 1f);
            play.Run("frames 5");
            Assert.Equal(0, Zone.ID);
            Assert.False(Play.Active("Canvas/Loading"));
            play.Run("enter UAZ Zone\nclick WinScreen/Next\nframes 6");
            Assert.Equal(1, Zone.ID);
            Assert.Equal(1f, Time.timeScale);
            // LoadHigest goes to the highest unlocked story level: after one win that is level 2
            // (ID 1), and with highestLevelStory forced to 15 it is ID 14.
            play.Run("menu GameManager LoadHigest\nframes 6");
            Assert.Equal(1, Zone.ID);
            PlayerData.highestLevelStory = 15;
            play.Run("menu GameManager LoadHigest\nframes 6");
            Assert.Equal(14, Zone.ID);
            play.Run("click CommonGUI/Menu\nframes 6");
            Assert.NotNull(Play.Get<MenuController>("Menu"));
        }
    }

    [Fact]
    public void DrivingControls()
    {
        using (Play play = new Play().Level("Story", 1))
        {
            RCCCarControllerV2 car = Play.Get<RCCCarControllerV2>("Cars/UAZ");
            float torque = car.engineTorque;
            // The two diff lock buttons swap: DiffLockOff turns the lock on and switches to manual
            // gears, and DiffLockOn undoes both.
            play.Run("click DiffLockOff");
            Assert.True(car.difflock);
            Assert.False(car.automaticGear);
            Assert.True(Play.Active("DiffLockOn"));
            play.Run("click DiffLockOn");
            Assert.False(car.difflock);
            Assert.True(car.automaticGear);
            car.currentGear = 3;
            // Low range from gear 3 doubles the torque read earlier, caps maxspeed at 50 instead
            // of 100 and drops to gear 0; LowOn restores all three and automatic gears.
            play.Run("click LowOff");
            Assert.Equal(torque * 2, car.engineTorque);
            Assert.Equal(50f, car.maxspeed);
            Assert.Equal(0, car.currentGear);
            play.Run("click LowOn");
            Assert.Equal(torque, car.engineTorque);
            Assert.Equal(100f, car.maxspeed);
            Assert.True(car.automaticGear);
            car.reverseGear = true;
            car.currentGear = 1;
            // In reverse, gear 1 is kept when low range is switched on.
            play.Run("click LowOff");
            Assert.Equal(1, car.currentGear);
            play.Run("click LowOn");
            car.reverseGear = false;
            play.Run("click Steering1");
            Assert.True(car.steeringWheelControl);
            play.Run("click Steering3");
            Assert.False(car.steeringWheelControl || car.useAccelerometerForSteer);
            Assert.Equal(3, PlayerData.steeringType);
            // TowGear toggles reverse and moves the GearBox scrollbar to 1; with currentGear set
            // to 2, a press leaves reverse off.
            play.Run("click TowGear");
            Assert.True(car.reverseGear);
            Assert.Equal(1f, Play.Get<Scrollbar>("GearBox").value);
            play.Run("click TowGear");
            Assert.False(car.reverseGear);
            car.currentGear = 2;
            play.Run("click TowGear");
            Assert.False(car.reverseGear);
            // The horn plays only while held: down starts the Horn source and up stops it.
            play.Run("down Horn");
            Assert.True(Play.Get<AudioSource>("Horn").isPlaying);
            play.Run("up Horn");
            Assert.False(Play.Get<AudioSource>("Horn").isPlaying);
            Light light = Play.Get<Light>("UAZ/HeadLight");
            Assert.False(light.enabled);
            // Headlights cycle through three clicks: on with range 30, then intensity 8, then off
            // again.
            play.Run("click Lights");
            Assert.Equal(30f, light.range);
            play.Run("click Lights");
            Assert.Equal(8f, light.intensity);
            play.Run("click Lights");
            Assert.False(light.enabled);
        }
    }

    [Fact]
    public void UpgradesReachTheTruckDriven()
    {
        // Career level 8 drives Kirovets_Timber; the engine and steer upgrades bought in the
        // garage must show up as these torque, brake and sensitivity values on the spawned truck.
        using (Play play = new Play().Garage("Career", 8).Run("click OpenUpgrades\nclick Upgrades/Engine\nclick Upgrades/Steer\nclick Go\nframes 6"))
        {
            RCCCarControllerV2 car = Play.Get<RCCCarControllerV2>("Cars/Kirovets_Timber");
            Assert.Equal(550f, car.engineTorque);
            Assert.Equal(2100f, car.brake);
            Assert.Equal(1.04f, Play.Get<TimberTruckManipulator>("Cars/Kirovets_Timber").sensitivity, 3);
        }
        using (Play play = new Play().Garage("Career", 1).Run("click OpenUpgrades\nclick Upgrades/Steer\nclick Upgrades/Steer\nclick Go\nframes 6"))
        {
            // Two steer upgrades on the UAZ give a steerHelper of 0.3, compared to three decimals.
            Assert.Equal(0.3f, Play.Get<RCCCarControllerV2>("Cars/UAZ").steerHelper, 3);
        }
        using (Play play = new Play().Level("Career", 7))
        {
            Assert.Equal(1.02f, Play.Get<LoggingTruckManipulator>("Cars/KRAZ_Loader").sensitivity, 3);
        }
    }

    [Fact]
    public void Towing()
    {
        using (Play play = new Play().Level("Story", 11))
        {
            RCCCarControllerV2 car = Play.Get<RCCCarControllerV2>("Cars/Evacuator");
            // Attach stays disabled until Tow is on and FullUral has entered both TipLeft and
            // TipRight.
            Assert.False(Play.Get<Button>("Attach").interactable);
            play.Run("click Tow\nenter TipLeft FullUral\nenter TipRight FullUral");
            Assert.True(car.towOn);
            Assert.True(Play.Get<Button>("Attach").interactable);
            play.Run("click Attach\nframes 1");
            // Attaching adds a ConfigurableJoint on CarHand to FullUral's body, anchored 8.96
            // along z, and that body stops being kinematic; the button then reads DETACH and
            // TowTarget marks the Zone.
            ConfigurableJoint joint = Play.Get<ConfigurableJoint>("CarHand");
            Assert.Same(Play.Get<Rigidbody>("FullUral"), joint.connectedBody);
            Assert.Equal(new Vector3(0, 0, 8.96f), joint.connectedAnchor);
            Assert.False(joint.connectedBody.isKinematic);
            Assert.True(car.towCoupled);
            Assert.Equal("DETACH", Play.Text("Attach/Text"));
            Assert.True(Play.Active("TowTarget"));
            Assert.Equal(Play.Find("TowTarget").transform.position, Play.Find("Zone").transform.position);
            // Clicking Tow again uncouples, removing the joint and resetting the label to ATTACH.
            play.Run("click Tow\nframes 1");
            Assert.False(car.towCoupled);
            Assert.Null(Play.Get<ConfigurableJoint>("CarHand"));
            Assert.Equal("ATTACH", Play.Text("Attach/Text"));
        }
        using (Play play = new Play().Garage("Career", 1))
        {
            // Six steps right from the first garage car select the Evacuator, so towing is also
            // checked in a career level reached through the garage.
            play.Run("click Right\nclick Right\nclick Right\nclick Right\nclick Right\nclick Right\nclick Go\nframes 6");
            play.Run("enter TipLeft FullUral\nenter TipRight FullUral\nclick Tow\nclick Attach\nframes 2");
            Assert.True(Play.Get<RCCCarControllerV2>("Cars/Evacuator").towCoupled);
            Assert.Equal("DETACH", Play.Text("Attach/Text"));
        }
    }

    [Fact]
    public void TargetsAndZones()
    {
        using (Play play = new Play().Level("Career", 1))
        {
            Assert.True(Play.Active("TaskGiver"));
            // Reaching the Checkpoint hides it and shows NextTarget at the Zone.
            play.Run("enter UAZ Checkpoint");
            Assert.True(Play.Active("NextTarget"));
            Assert.False(Play.Active("Checkpoint"));
            Assert.Equal(Play.Find("NextTarget").transform.position, Play.Find("Zone").transform.position);
            // A zone entered by FullUral rather than the player's UAZ does not count as the
            // correct zone.
            play.Run("enter FullUral Zone");
            Assert.False(Zone.correct_zone);
            // The marker's mesh hides while the UAZ is inside and shows again on exit.
            play.Run("enter UAZ Marker");
            Assert.False(Play.Get<MeshRenderer>("Marker").enabled);
            play.Run("exit UAZ Marker");
            Assert.True(Play.Get<MeshRenderer>("Marker").enabled);
            Assert.True(Play.Active("CareerLevels/Level (0)"));
            Assert.False(Play.Active("CareerLevels/Level (1)"));
            Assert.False(Play.Active("StoryLevels/Level (0)"));
            Assert.Same(Play.Find("Point 7").transform, MissionaPoints.instance["7"]);
            // The key '9' has no point in this level and gives null.
            Assert.Null(MissionaPoints.instance["9"]);
            play.Run("enter UAZ Zone");
            Assert.True(Zone.correct_zone);
            Assert.True(Play.Active("WinScreen"));
        }
        using (Play play = new Play().Level("Career", 2))
        {
            Assert.False(Play.Find("TaskGiver").activeSelf);
        }
    }
}
