/*
 * Covers game rules through a live level: parsing the mission table, where career time limits
 * apply, how the highest unlocked story level moves, the tow coupling window, timer expiry after a
 * win, popup pool reuse and velocity damping. Each test reaches a level through the menu with a
 * fresh Play, drives it with host commands and then asserts on components.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void MissionTableParse()
    {
        using (Play play = new Play().Level("Story", 1))
        {
            TaskController zone = Play.Get<TaskController>("Zone");
            Assert.Equal(new List<int> { 1, 3, 6, 9, 14 }, zone.timer.levels);
            // Per the assertions, night in the fifth column turns night on and a dash turns it
            // off, an empty or x sixth column both mean rain, and the seventh names the required
            // action.
            zone.missions = new TextAsset("UAZ,1,2,5,night,,No,-\nKRAZ_Tilt,2,3,7,-,x,LogDelivery,1.5");
            play.Run("menu Zone Parse Career Missions");
            Assert.True(zone.career[0].night && zone.career[0].rain);
            Assert.False(zone.career[1].night);
            Assert.True(zone.career[1].rain);
            Assert.Equal(ItemType.LogDelivery, zone.career[1].actionRequired);
            Assert.Same(Play.Find("Point 2").transform, zone.career[1].StartPosition);
            // Parsing replaces the timer's lists: only the second row carries a time limit, so a
            // single entry, level 1 with 90, remains.
            Assert.Equal(new List<int> { 1 }, zone.timer.levels);
            Assert.Equal(new List<float> { 90 }, zone.timer.time);
            zone.missions = new TextAsset("Tractor,1,2,5,-,-,No,-");
            // Invoked directly so the throw can be caught: the unknown car type raises
            // ArgumentException, which the reflective call wraps in TargetInvocationException.
            TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => Build.ContextMenu(Play.Find("Zone"), "Parse Career Missions"));
            Assert.IsType<System.ArgumentException>(e.InnerException);
        }
    }

    [Fact]
    public void CareerTimeLimitLandsOnItsOwnLevel()
    {
        using (Play play = new Play().Level("Career", 3))
        {
            // A time limit parsed for another career level must not land here, so the timer stays
            // inactive and its text hidden.
            Assert.False(Play.Get<Timer>("Canvas/Timer").timerActive);
            Assert.False(Play.Active("TimerText"));
        }
    }

    [Fact]
    public void LevelUnlockKeepsFifteenLevels()
    {
        using (Play play = new Play().Level("Story", 1))
        {
            PlayerData.highestLevelStory = 5;
            play.Run("enter UAZ Zone");
            // Finishing level 1 must not lower a higher unlock; below, finishing level 15 must not
            // raise it past 15.
            Assert.Equal(5, PlayerData.highestLevelStory);
        }
        using (Play play = new Play().Level("Story", 15))
        {
            PlayerData.highestLevelStory = 15;
            play.Run("enter MAZ_Timber Zone");
            Assert.Equal(15, PlayerData.highestLevelStory);
            play.Run("click WinScreen/Next\nframes 6");
            // missionLevel is zero-based, so 14 means Next on the last level stays there.
            Assert.Equal(14, PlayerData.missionLevel);
            play.Run("click Story\nclick ChooseMap");
            Assert.True(Play.Get<MenuController>("Menu").lvl_buttons[14].btn.interactable);
        }
    }

    [Fact]
    public void TowCouplingWindowAndCooldown()
    {
        using (Play play = new Play().Level("Story", 11))
        {
            RCCCarControllerV2 car = Play.Get<RCCCarControllerV2>("Cars/Evacuator");
            play.Run("click Tow\nclick Attach\nframes 61\nenter TipLeft FullUral\nenter TipRight FullUral\nframes 1");
            // After 61 frames the window opened by Attach has passed, so touching both tips no
            // longer couples.
            Assert.False(car.towCoupled);
            play.Run("exit TipRight FullUral\nclick Attach");
            Assert.False(car.towCoupled);
            play.Run("enter TipRight FullUral\nclick Attach\nframes 1");
            Assert.True(car.towCoupled);
            play.Run("click Tow\nframes 1\nclick Tow\nclick Attach\nframes 1");
            // Uncoupling starts a cooldown: an immediate Attach fails, while one after 180 frames
            // succeeds.
            Assert.False(car.towCoupled);
            play.Run("frames 180\nclick Attach\nframes 1");
            Assert.True(car.towCoupled);
        }
    }

    [Fact]
    public void TimerRunOutAfterCompletionIsNoLoss()
    {
        using (Play play = new Play().Level("Career", 2).Run("enter KRAZ_Tilt Zone"))
        {
            Play.Get<Timer>("Canvas/Timer").residualTime = 1;
            // Time scale is set to 1 so the frames advance game time and the timer reaches zero.
            Time.timeScale = 1;
            play.Run("frames 70");
            Assert.False(Play.Active("Canvas/Timer"));
            Assert.False(Play.Active("LoseScreen"));
        }
    }

    [Fact]
    public void PopupPoolReusesAndGrows()
    {
        using (Play play = new Play().Level("Story", 1))
        {
            Transform group = Play.Find("Pool/Popup").transform;
            GameManager.instance.Popup("one");
            GameManager.instance.Popup("two");
            Assert.Equal(3, group.childCount);
            Assert.Equal("two", group.GetChild(2).GetComponent<TextMesh>().text);
            play.Run("frames 100");
            Assert.False(group.GetChild(1).gameObject.activeSelf);
            GameManager.instance.Popup("three");
            Assert.Equal(3, group.childCount);
            // After 100 frames the second child is inactive and is reused for the next popup, so
            // the count stays at 3.
            Assert.Equal("three", group.GetChild(1).GetComponent<TextMesh>().text);
            Assert.False(group.GetChild(0).gameObject.activeSelf);
        }
    }

    [Fact]
    public void VelocityDampingTwoSteps()
    {
        using (Play play = new Play().Level("Story", 1))
        {
            kostilBody body = Play.Get<kostilBody>("FullUral");
            foreach (float jump in new[] { 0.7f, 1.2f })
            {
                // The next frame is now the sampling step, so the velocity set below is compared
                // against an old one of 1.
                Play.NextSamples(() => body.curentVelosVector3, v => body.curentVelosVector3 = v);
                body.oldVelosVector3 = new Vector3(0, 0, 1);
                body.SelfRigidbody.velocity = new Vector3(0, 0, 1 + jump);
                play.Run("frames 2");
                // A jump of 0.7 damps z to 0.9, a jump of 1.2 to 0.81, which is 0.9 applied twice.
                Assert.Equal(new Vector3(0, 0, jump < 1 ? 0.9f : 0.81f), body.SelfRigidbody.velocity);
            }
        }
    }
}
