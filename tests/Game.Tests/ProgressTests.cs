using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void Job10_ProgressKeptAcrossRuns()
    {
        using (Play play = new Play())
        {
            play.Run("load menu\nframes 2\nclick Career\nclick ChooseMap\nclick LevelButton(Clone)[1]\nclick OpenUpgrades\nclick Upgrades/Engine\nquit");
            Assert.Equal(1450, PlayerData.Gold);
            play.Restart().Run("load menu\nframes 2");
            PlayerData.GameRegime = GameRegime.Career;
            Assert.Equal(1450, PlayerData.Gold);
            Assert.Equal(2, PlayerData.instance.GetCarOfType(CarType.UAZ).EngineUpgrade);
            PlayerData.GameRegime = GameRegime.Story;
            Assert.Equal(1, PlayerData.instance.GetCarOfType(CarType.UAZ).EngineUpgrade);
        }
    }
}
