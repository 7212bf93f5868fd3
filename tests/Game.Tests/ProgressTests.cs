/*
 * Checks that progress saved in one run is read back in the next, and that a save file holding an
 * object of the wrong type is refused. Each test wraps a Play, so its temporary data folder and
 * the engine state are cleared at the end.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void ProgressKeptAcrossRuns()
    {
        using (Play play = new Play())
        {
            play.Garage("Career", 1).Run("click OpenUpgrades\nclick Upgrades/Engine\nclick Go\nframes 6\nclick Steering2");
            int events = 0;
            PlayerData.TutorialComplitedEvent += () => events++;
            // Called twice on purpose: the handler must fire only on the first completion.
            GameManager.instance.TutorialCompleted();
            GameManager.instance.TutorialCompleted();
            Assert.Equal(1, events);
            PlayerData.Gold += 5;
            PlayerData.tutorialCompletedLogging = PlayerData.tutorialCompletedTow = 1;
            play.Run("quit");
            // Restart builds a new host over the same data folder and resets the statics, so every
            // value asserted below must come from what was saved at quit.
            play.Restart().Run("load menu\nframes 2");
            Assert.Equal(1455, PlayerData.Gold);
            Assert.Equal(2, PlayerData.steeringType);
            Assert.Equal(1, PlayerData.tutorialCompleted);
            Assert.Equal(new[] { 1, 1 }, new[] { PlayerData.tutorialCompletedLogging, PlayerData.tutorialCompletedTow });
            Assert.Equal(GameRegime.Story, PlayerData.GameRegime);
            // The engine upgrade is read per regime: the same car reports a different level under
            // Story and under Career.
            Assert.Equal(1, PlayerData.instance.GetCarOfType(CarType.UAZ).EngineUpgrade);
            PlayerData.GameRegime = GameRegime.Career;
            Assert.Equal(2, PlayerData.instance.GetCarOfType(CarType.UAZ).EngineUpgrade);
        }
    }

    [Fact]
    public void SaveFileHoldingAnotherTypeIsRefused()
    {
        using (Play play = new Play())
        {
            Directory.CreateDirectory(play.Data);
            PlayerPrefs.SetInt("GoldCurrent", 10);
            PlayerPrefs.Save();
            using (FileStream file = File.Create(Path.Combine(play.Data, "playerDatav0_1.dat")))
            {
                new BinaryFormatter().Serialize(file, new System.Collections.Generic.List<int> { 1 });
            }
            // Host.Run is used instead of play.Run, which would fail on the error this test
            // expects to find in Engine.Errors.
            play.Host.Run("load menu");
            Assert.IsType<SerializationException>(Engine.Errors[0]);
            Assert.StartsWith("Unexpected type in save file", Engine.Errors[0].Message);
            Assert.Null(PlayerData.instance.playerCars);
        }
    }
}
