/*
 * Drives world systems on several levels through host commands and checks the scene afterwards:
 * cranes and their scrollbar, harvester and falling trees, cargo on a bed, body damping, mud,
 * rope, signs, map markers, rain, camera, the development debug overlay, editor context menu
 * actions and the multi-key dictionary. A test needing a second level or build mode opens a second
 * Play after the first is disposed, because each Play resets the engine and statics and deletes
 * its data folder.
 */
using System.Collections.Generic;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class WorldTests
{
    static Transform At(string path) { return Play.Find(path).transform; }

    [Fact]
    public void Cranes()
    {
        using (Play play = new Play().Level("Story", 9).Run("axis RotationStickHor3 1\nframes 10"))
        {
            AudioSource hydraulic = Play.Get<AudioSource>("Cars/KRAZ_Loader");
            // Ten frames of stick input turn the crane to 5 degrees and keep the hydraulic sound
            // playing.
            Assert.Equal(5f, At("Crane").localEulerAngles.y, 1);
            Assert.True(hydraulic.isPlaying);
            play.Run("axis RotationStickHor3 0\naxis RotationHandHor3 -1\nframes 10\naxis RotationHandHor3 0");
            // localEulerAngles reports 0 to 360, so a turn of minus 5 degrees reads as 355.
            Assert.Equal(355f, At("Crane/Unit1/Unit2/Unit3").localEulerAngles.y, 1);
            play.Run("frames 1");
            // The sound stops one frame after both axes return to zero.
            Assert.False(hydraulic.isPlaying);
            play.Run("click CraneRelease");
            Assert.Equal(0f, At("Crane").localEulerAngles.y, 1);
            Assert.Equal(30f, At("Crane/Unit1/Unit2/Unit3/GrabTop").localEulerAngles.x, 1);
            LoggingTruckManipulatorScrollbar scroll = Play.Get<LoggingTruckManipulatorScrollbar>("CraneScroll");
            play.Run("set CraneScroll 0.8");
            // A value set while the bar is not held does not stick and stays at 0.5.
            Assert.Equal(0.5f, scroll.value);
            play.Run("down CraneScroll");
            Assert.Equal(0.8f, scroll.value);
            play.Run("up CraneScroll");
            // On release the value springs back to 0.5 on both the Scrollbar and the manipulator
            // component.
            Assert.Equal(0.5f, Play.Get<Scrollbar>("CraneScroll").value);
            Assert.Equal(0.5f, scroll.value);
            Transform grab = At("Crane/Unit1/Unit2/Unit3/GrabTop");
            grab.localEulerAngles = new Vector3(30, 20, 0);
            Play.Get<LoggingTruckManipulator>("Cars/KRAZ_Loader").ReleaseSmoothAll();
            play.Run("frames 2");
            // ReleaseSmoothAll moves the grab back gradually, so two frames leave its yaw between
            // 19 and 20.
            Assert.InRange(grab.localEulerAngles.y, 19, 20);
        }
        using (Play play = new Play().Level("Story", 10).Run("click TimberRelease"))
        {
            Assert.Equal(44.7f, At("TimberCrane/Unit1").localEulerAngles.x, 1);
            play.Run("click TimberUp");
            Assert.Equal(20.9f, At("TimberCrane/Unit1/Unit2/Unit3").localEulerAngles.x, 1);
            Transform grab = At("TimberCrane/Unit1/Unit2/Unit3/GrabTop");
            grab.localEulerAngles = new Vector3(30, 20, 0);
            Play.Get<TimberTruckManipulator>("Cars/Kirovets_Timber").ReleaseSmoothAll();
            play.Run("frames 2");
            Assert.InRange(grab.localEulerAngles.y, 19, 20);
        }
    }

    [Fact]
    public void HarvesterAndTrees()
    {
        using (Play play = new Play().Level("Story", 10).Run("enter HandLeft BirchLog"))
        {
            Button saw = Play.Get<Button>("Saw");
            // The saw needs both hands touching the log; with only the left it stays disabled.
            Assert.False(saw.interactable);
            play.Run("enter HandRight BirchLog");
            Assert.True(saw.interactable);
            play.Run("click Saw");
            Rigidbody log = Play.Get<Rigidbody>("HandLeft/Cargo");
            // Sawing holds the cut piece under the left hand without gravity, hides the branches
            // and plays the saw sound.
            Assert.False(log.useGravity);
            Assert.True(log.GetComponent<MeshRenderer>().enabled);
            Assert.False(Play.Active("Birch/Branches"));
            Assert.Equal("saw", Play.Get<AudioSource>("AudioManager").lastOneShot);
            play.Run("exit HandLeft Cargo");
            // Letting go moves the log under TreesContainer, restores gravity and disables the saw
            // again.
            Assert.Same(At("TreesContainer"), log.transform.parent);
            Assert.True(log.useGravity);
            Assert.False(saw.interactable);
            // A Roots child is added to Grove so the breaker has roots to move under the oak.
            new GameObject("Roots").transform.SetParent(At("Grove"));
            play.Run("enter Breaker Oak");
            // Hitting the oak gives it a mass of 2000, moves its crown and roots under it and logs
            // that the winch closed.
            Assert.Equal(2000f, Play.Get<Rigidbody>("Oak").mass);
            Assert.Same(At("Oak"), At("Crown").parent);
            Assert.Same(At("Oak"), At("Roots").parent);
            Assert.Contains("Winch closed", play.Lines);
            play.Run("frames 301");
            // After 301 frames the oak loses its rigidbody and collider, a log appears under Tree
            // 0, no Tree 1 exists and the pine keeps its needles.
            Assert.Null(Play.Get<Rigidbody>("Oak"));
            Assert.Null(Play.Get<Collider>("Oak"));
            Assert.NotNull(At("TreesContainer").Find("Tree 0/Log(Clone)"));
            Assert.Null(At("TreesContainer").Find("Tree 1"));
            Assert.Same(At("Pine"), At("Needles").parent);
            Play.Get<PlayerAnimSounds>("Cars/Evacuator").PlayTowSound();
            // The second AudioSource on AudioManager carries the looping hydraulic clip for the
            // tow sound.
            AudioSource clips = Play.Find("AudioManager").GetComponents<AudioSource>()[1];
            Assert.True(clips.isPlaying && clips.loop);
            Assert.Equal("hydraulic", clips.clip.name);
            Play.Get<PlayerAnimSounds>("Cars/Evacuator").StopTowSound();
            Assert.False(clips.isPlaying);
            // Engine.Send delivers SoundFall to the harvester hand, which plays the logFall
            // one-shot.
            Engine.Send(Play.Get<HarvesterHandHandler>("Harvester"), "SoundFall");
            Assert.Equal("logFall", Play.Get<AudioSource>("AudioManager").lastOneShot);
        }
    }

    [Fact]
    public void Cargo()
    {
        using (Play play = new Play().Level("Story", 3).Run("enter Log1 MAZ_Timber/Bed"))
        {
            // A log entering the bed is parented to it and the bed plays logFall; leaving puts it
            // back under Cars with a sleep threshold of 0.1.
            Assert.Same(At("MAZ_Timber/Bed"), At("Log1").parent);
            Assert.Equal("logFall", Play.Get<AudioSource>("MAZ_Timber/Bed").lastOneShot);
            play.Run("exit Log1 MAZ_Timber/Bed");
            Assert.Same(At("Cars"), At("Log1").parent);
            Assert.Equal(0.1f, Play.Get<Rigidbody>("Log1").sleepThreshold);
            Play.Find("WoodChip").SetActive(false);
            play.Run("frames 1");
            // Engine.Find is used because Play.Find fails on a missing object: the deactivated
            // chip is gone a frame later, sparks exist, and they are gone within 120 frames.
            Assert.Null(Engine.Find("WoodChip"));
            Assert.NotNull(Engine.Find("Sparks"));
            play.Run("frames 120");
            Assert.Null(Engine.Find("Sparks"));
        }
    }

    [Fact]
    public void BodyDamping()
    {
        using (Play play = new Play().Level("Story", 1))
        {
            KostilBody body = Play.Get<KostilBody>("Cars/UAZ");
            // The next frame becomes the sampling step, so the old velocity set below is the one
            // used.
            Play.NextSamples(() => body.curentVelosVector3, v => body.curentVelosVector3 = v);
            body.oldVelosVector3 = new Vector3(0, 0, 0.8f);
            body.SelfRigidbody.velocity = new Vector3(0, 0, 1.5f);
            body.SelfRigidbody.angularVelocity = new Vector3(0.5f, 1, 0);
            play.Run("frames 2");
            // 0.72 is 0.8 times 0.9; the angular y is cut to a tenth while x stays.
            Assert.Equal(new Vector3(0, 0, 0.72f), body.SelfRigidbody.velocity);
            Assert.Equal(new Vector3(0.5f, 0.1f, 0), body.SelfRigidbody.angularVelocity);
        }
        using (Play play = new Play().Level("Story", 12).Run("frames 2"))
        {
            TimberTruckKostilBody trailer = Play.Get<TimberTruckKostilBody>("Trailer");
            // The trailer's rotation is frozen while its car stands still and released two frames
            // after the car moves at 0.4.
            Assert.True(trailer.SelfRigidbody.freezeRotation);
            trailer.carRigidbody.velocity = new Vector3(0, 0, 0.4f);
            play.Run("frames 2");
            Assert.False(trailer.SelfRigidbody.freezeRotation);
        }
    }

    [Fact]
    public void MudAndSnow()
    {
        using (Play play = new Play().Level("Story", 1).Run("enter UAZ Mud"))
        {
            Assert.True(GameManager.instance.inDirt);
            play.Run("exit UAZ Mud");
            Assert.False(GameManager.instance.inDirt);
            play.Run("stay UAZ Snow");
            // A stay event in snow alone sets inDirt, while FullUral entering mud leaves it false.
            Assert.True(GameManager.instance.inDirt);
            play.Run("exit UAZ Snow\nenter FullUral Mud");
            Assert.False(GameManager.instance.inDirt);
        }
    }

    [Fact]
    public void WorldHelpers()
    {
        using (Play play = new Play().Level("Story", 11))
        {
            // The rope stays hidden until FullUral is placed 4 units ahead of the evacuator and a
            // frame runs.
            Assert.False(Play.Get<LineRenderer>("Rope").enabled);
            At("FullUral").position = At("Cars/Evacuator").position + new Vector3(0, 0, 4);
            At("Sign").position = new Vector3(10, 0, 0);
            play.Run("frames 1");
            Assert.True(Play.Get<LineRenderer>("Rope").enabled);
            Assert.Equal(90f, At("Sign").eulerAngles.y, 1);
            // The Ural's map marker sits under MapMarkersParent, 10 units above the truck.
            Assert.Same(At("MapMarkersParent"), At("UralMark").parent);
            Assert.Equal(At("FullUral").position + new Vector3(0, 10, 0), At("UralMark").position);
            play.Run("click MapButton");
            Assert.False(Play.Active("MapLight"));
            Play.Get<DayNightController>("DayNight").currentPhase = DayNightController.DayPhase.Night;
            play.Run("click MapButton");
            // The map light appears only when the map is opened at night.
            Assert.True(Play.Active("MapLight"));
            Vector4 offset = Play.Get<MeshRenderer>("Lake").sharedMaterial.GetVector("_WaveOffset");
            // The lake's wave offset z must equal minus 16 times Time.time over 20 times 0.1,
            // wrapped into 0 to 1.
            Assert.Equal(Mathf.Repeat(-16 * Time.time / 20 * 0.1f, 1), offset.z, 3);
            play.Run("set RainSlider 0.5\nframes 60");
            AudioSource rain = Play.Get<AudioSource>("Rain");
            Assert.True(rain.isPlaying);
            // Half rain on the slider gives a playing rain sound with volume between 0.25 and 0.4
            // after 60 frames.
            Assert.InRange(rain.volume, 0.25f, 0.4f);
            play.Run("set CollisionToggle 0");
            Assert.Equal(0, Play.Get<RainScript2D>("Rain").CollisionMask);
            float x = At("Camera").position.x;
            play.Run("hold LeftArrow 60");
            // Holding the left arrow for 60 frames moves the camera 1.78 units toward negative x.
            Assert.Equal(x - 1.78f, At("Camera").position.x, 1);
        }
    }

    [Fact]
    public void DebugOverlay()
    {
        using (Play play = new Play().Level("Story", 1))
        {
            // Outside a development build the info panel is hidden and key M opens no mission
            // field.
            Assert.False(Play.Active("Debug/Info"));
            play.Run("key M");
            Assert.False(Play.Active("Mission"));
        }
        using (Play play = new Play(development: true).Level("Story", 1))
        {
            // The info shows the zero-based mission level, so story level 1 reads LEVEL: 0.
            Assert.Equal("LEVEL: 0\nREGIME: Story\n", Play.Text("Debug/Info"));
            play.Run("key T");
            Assert.False(Play.Active("Debug/Back"));
            // Key M opens the mission field; the typed text with Return jumps to level 3, shown by
            // both the zone ID and the info.
            play.Run("key M\ntype Mission lvl 3a\nkey Return\nframes 6");
            Assert.Equal(3, Play.Get<TaskController>("Zone").ID);
            Assert.Equal("LEVEL: 3\nREGIME: Story\n", Play.Text("Debug/Info"));
        }
    }

    [Fact]
    public void EditorContextMenus()
    {
        using (Play play = new Play().Level("Story", 1))
        {
            TaskController zone = Play.Get<TaskController>("Zone");
            zone.missions = new TextAsset("UAZ,1,2,5,-,-,No,-");
            play.Run("menu Zone Parse Story Missions");
            Assert.Single(zone.story);
            play.Run("menu MissionPoints Set tO point\nmenu MissionPoints Init");
            // Set tO point followed by Init moves the flag onto Point 3.
            Assert.Equal(At("Point 3").position, At("Flag").position);
            play.Run("menu StoryLevels DestroyOldMission");
            Assert.Equal(0, At("StoryLevels").childCount);
            play.Run("menu StoryLevels InstatuateSetActiveObj");
            At("StoryLevels").GetChild(14).SetAsFirstSibling();
            play.Run("menu StoryLevels InitSetActiveObj");
            // InitSetActiveObj names the children by sibling index, so the child moved to the
            // front becomes (0).
            Assert.Equal(" (0)", Play.Get<SetObjActiveOnLevel>("StoryLevels").setActiveObj[0].name);
            Assert.Equal(" (14)", At("StoryLevels").GetChild(14).name);
            play.Run("menu EffectHelp Unlock editing\nmenu WinScreen Show\nmenu PlayerData Clear");
            Assert.False(Play.Get<CFX_InspectorHelp>("EffectHelp").Locked);
            Assert.True(Play.Active("WinScreen"));
            // Clear removes the saved gold key and marks the first car as not current.
            Assert.False(PlayerPrefs.HasKey("GoldCurrent"));
            Assert.False(PlayerData.instance.playerCars[0].current);
        }
        using (Play play = new Play().Run("load menu\nframes 2"))
        {
            // Saves first so the key exists before the menu's Clear removes it.
            PlayerData.instance.SaveData();
            play.Run("menu Menu Clear");
            Assert.False(PlayerPrefs.HasKey("GoldCurrent"));
        }
    }

    [Fact]
    public void MultiKeyDictionary()
    {
        MultiKeyDictionary<string, int, string> dictionary = new MultiKeyDictionary<string, int, string>();
        Assert.False(dictionary.ContainsKey("a", 1));
        Assert.Empty(dictionary);
        dictionary["a"][1] = "one";
        Assert.True(dictionary.ContainsKey("a", 1));
        Assert.False(dictionary.ContainsKey("a", 2));
        Assert.Empty(dictionary["b"]);
        // Reading an absent outer key through the indexer adds an empty inner dictionary, so a and
        // b are both counted, while ContainsKey added nothing.
        Assert.Equal(2, dictionary.Count);
    }
}
