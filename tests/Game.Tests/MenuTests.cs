/*
 * Checks the main menu, the level map and the garage through Play sessions. Each case either loads
 * the menu scene by script or enters the garage for a regime and level, clicks through buttons,
 * and asserts on MenuController state, PlayerData, saved gold and the log lines. Some cases preset
 * PlayerData or a car's upgrade levels directly, so that a price or a limit can be reached in a
 * few clicks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuOpens()
    {
        using (Play play = new Play().Run("load menu\nframes 2"))
        {
            MenuController menu = Play.Get<MenuController>("Menu");
            // A fresh profile starts with 1500 gold, 15 level buttons numbered from 1 and 8 player
            // cars; career level 15 (index 14) uses the Evacuator.
            Assert.Equal(1500, PlayerData.Gold);
            Assert.Equal(15, menu.lvl_buttons.Count);
            Assert.Equal("15", menu.lvl_buttons[14].LevelText.text);
            Assert.Equal(CarType.Evacuator, menu.gm.DictCarCareer[14]);
            Assert.Equal(8, PlayerData.instance.playerCars.Length);
        }
        using (Play play = new Play(development: true).Run("load menu\nframes 2"))
        {
            // With development on, the same menu starts with 115200 gold.
            Assert.Equal(115200, PlayerData.Gold);
        }
    }

    [Fact]
    public void RegimeAndMap()
    {
        using (Play play = new Play().Run("load menu\nframes 2\nclick Story\nclick ChooseMap"))
        {
            MenuController menu = Play.Get<MenuController>("Menu");
            Assert.True(Play.Active("Canvas/Map"));
            // In Story on fresh data only the first level is open; the second is disabled, its
            // number hidden and its image set to the blocked sprite.
            Assert.True(menu.lvl_buttons[0].btn.interactable);
            Assert.False(menu.lvl_buttons[1].btn.interactable);
            Assert.False(menu.lvl_buttons[1].LevelText.enabled);
            Assert.Same(menu.lvl_blocked, menu.lvl_buttons[1].img.sprite);
            PlayerData.highestLevelCareer = 3;
            play.Run("click Career\nclick ChooseMap");
            // A highestLevelCareer of 3 opens exactly three career buttons; OpenAllLevel then
            // gives every button the opened sprite.
            Assert.Equal(3, menu.lvl_buttons.Count(b => b.btn.interactable));
            menu.OpenAllLevel = true;
            play.Run("click ChooseMap");
            Assert.All(menu.lvl_buttons, b => Assert.Same(menu.lvl_opened, b.img.sprite));
        }
    }

    [Fact]
    public void PickALevel()
    {
        using (Play play = new Play().Garage("Story", 2))
        {
            Assert.Equal(CarType.UAZ, Play.Get<MenuController>("Menu").carType);
            Assert.True(Play.Active("Canvas/Garage"));
            Assert.False(Play.Active("Canvas/Map"));
            // The story garage hides the car arrows; the career garage shows them along with the
            // level's MAZ_Timber.
            Assert.False(Play.Active("Arrows"));
        }
        using (Play play = new Play().Garage("Career", 3))
        {
            Assert.Equal(CarType.MAZ_Timber, Play.Get<MenuController>("Menu").carType);
            Assert.True(Play.Active("Arrows"));
            Assert.True(Play.Active("GarageCars/MAZ_Timber"));
        }
    }

    [Fact]
    public void Garage()
    {
        using (Play play = new Play().Garage("Career", 1))
        {
            Assert.Equal("1500", Play.Text("Garage/Money"));
            Assert.Equal("40", Play.Text("Garage/Engine"));
            // Career level 1 starts on the first car, so Left is disabled, and the garage camera
            // replaces the main one.
            Assert.False(Play.Get<Button>("Left").interactable);
            Assert.False(Play.Active("Cheat"));
            Assert.True(Play.Active("GarageCamera"));
            Assert.False(Play.Find("MainCamera").activeSelf);
            // Brake level 3 is set on the second car before stepping to it; its Brakes text then
            // reads 65.
            PlayerData.instance.playerCars[1].BrakeUpgrade = 3;
            play.Run("click Right");
            Assert.True(PlayerData.instance.playerCars[1].current);
            Assert.False(PlayerData.instance.playerCars[0].current);
            Assert.Equal("65", Play.Text("Garage/Brakes"));
            Assert.True(Play.Active("GarageCars/KRAZ_Tilt"));
            Assert.False(Play.Active("GarageCars/UAZ"));
            // Six more steps reach the eighth and last car, index 7, which disables Right; a
            // further click is refused and logged.
            play.Run("click Right\nclick Right\nclick Right\nclick Right\nclick Right\nclick Right");
            Assert.False(Play.Get<Button>("Right").interactable);
            play.Run("click Right");
            Assert.Contains("click refused: Right is not interactable", play.Lines);
            Play.Find("Canvas/Garage").SetActive(false);
            Assert.True(Play.Active("MainCamera"));
            Assert.False(Play.Active("GarageCamera"));
        }
        using (Play play = new Play(development: true).Garage("Career", 1).Run("click Cheat"))
        {
            // Cheat adds 10000 in development builds: 115200, the menu's starting gold in
            // development, becomes 125200.
            Assert.Equal(125200, PlayerData.Gold);
            Assert.Equal("125200", Play.Text("Garage/Money"));
        }
    }

    [Fact]
    public void Go()
    {
        using (Play play = new Play().Garage("Career", 2).Run("click Go\nframes 1"))
        {
            // One frame after Go the loading bar is part-way and the profile file is already in
            // the data folder; six more frames open career level 2, which is Zone ID 1, with the
            // KRAZ_Tilt.
            Assert.True(Play.Active("Canvas/Loading"));
            float progress = Play.Get<Slider>("Canvas/Loading/Progress").value;
            Assert.InRange(progress, 0.01f, 0.99f);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(play.Data, "playerDatav0_1.dat")));
            play.Run("frames 6");
            Assert.Equal(1, Play.Get<TaskController>("Zone").ID);
            Assert.Equal(GameRegime.Career, PlayerData.GameRegime);
            Assert.Equal(CarType.KRAZ_Tilt, GameManager.instance.playerCar.type);
        }
    }

    [Fact]
    public void UpgradeShop()
    {
        using (Play play = new Play().Garage("Career", 1).Run("click OpenUpgrades\nclick Upgrades/Engine"))
        {
            PlayerCar uaz = PlayerData.instance.GetCarOfType(CarType.UAZ);
            // Every price asserted here fits 30 + 20 × level: the UAZ engine going from 1 to 2
            // costs 50 (1500 to 1450), the next step shows 70, and the new gold is saved to
            // PlayerPrefs.
            Assert.Equal(1450, PlayerData.Gold);
            Assert.Equal(2, uaz.EngineUpgrade);
            Assert.Equal("70", Play.Text("Upgrades/EnginePrice"));
            Assert.Equal("1450", PlayerPrefs.GetInt("GoldCurrent").ToString());
            PlayerData.Gold = 60;
            // With 60 gold, brakes from 1 to 2 cost 50, leaving 10, which is too little for the 70
            // engine step, so the engine stays at 2.
            play.Run("click Upgrades/Brakes\nclick Upgrades/Engine");
            Assert.Equal(10, PlayerData.Gold);
            Assert.Equal(2, uaz.BrakeUpgrade);
            Assert.Equal(2, uaz.EngineUpgrade);
            PlayerData.Gold = 1000;
            uaz.SteerUpgrade = 20;
            // Steer at level 20 costs 430 (1000 to 570), and the Steer button is hidden
            // afterwards.
            play.Run("click Upgrades/Steer");
            Assert.Equal(570, PlayerData.Gold);
            Assert.False(Play.Active("Upgrades/Steer"));
        }
    }

    [Fact]
    public void UpgradePanelOfTheCurrentCar()
    {
        using (Play play = new Play().Garage("Career", 1).Run("click Right"))
        {
            PlayerCar kraz = PlayerData.instance.GetCarOfType(CarType.KRAZ_Tilt);
            kraz.EngineUpgrade = 19;
            play.Run("click OpenUpgrades2");
            Assert.Equal("LEVEL 19", Play.Text("Upgrades2/EngineLevel"));
            // Level 19 is priced at 410; buying it reaches 20, which disables Engine, and a level
            // above 20 keeps it disabled after the panel reopens.
            Assert.Equal("410", Play.Text("Upgrades2/EnginePrice"));
            Assert.Equal("LEVEL 1", Play.Text("Upgrades2/BrakesLevel"));
            play.Run("click Upgrades2/Engine");
            Assert.Equal(20, kraz.EngineUpgrade);
            Assert.Equal("LEVEL 20", Play.Text("Upgrades2/EngineLevel"));
            Assert.False(Play.Get<Button>("Upgrades2/Engine").interactable);
            Assert.True(Play.Get<Button>("Upgrades2/Brakes").interactable);
            kraz.EngineUpgrade = 21;
            play.Run("click Upgrades2/Back\nclick OpenUpgrades2");
            Assert.False(Play.Get<Button>("Upgrades2/Engine").interactable);
        }
    }

    [Fact]
    public void EarnByRewardedAd()
    {
        using (Play play = new Play().Run("load menu\nframes 2"))
        {
            Assert.True(Play.Get<Button>("Earn").interactable);
            play.Run("click Earn");
            // A rewarded video adds 20 gold, taking 1500 to 1520.
            Assert.Equal(1520, PlayerData.Gold);
            Assert.Equal("1520", Play.Text("Canvas/Money"));
            Assert.Contains("Ad: rewarded video watched", play.Lines);
            Object.DestroyImmediate(Play.Find("MIBEVO_Show"));
            play.Run("frames 1");
            // With MIBEVO_Show destroyed, Earn is disabled a frame later.
            Assert.False(Play.Get<Button>("Earn").interactable);
        }
    }

    [Fact]
    public void Links()
    {
        using (Play play = new Play(bundle: "com.sigmasoftco.trucks").Run("load menu\nframes 2\nclick FreeGames\nclick RateUs\nclick Link"))
        {
            // The bundle identifier passed to Play appears in the store details link; each of the
            // three buttons shows up as a printed OpenURL line.
            Assert.Contains("OpenURL: market://search?q=pub:Sigma+Soft+Co", play.Lines);
            Assert.Contains("OpenURL: market://details?id=com.sigmasoftco.trucks", play.Lines);
            Assert.Contains("OpenURL: https://example.com/trucks", play.Lines);
        }
    }
}
