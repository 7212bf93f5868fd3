/*
 * Builds the menu scene in code. It starts with the services both scenes share, a main camera and
 * an inactive garage camera, and one garage car per Fleet entry. On the canvas it adds regime
 * buttons, a level map with a level-button prefab, and a garage panel driven by GarageMenu. It
 * also adds two upgrade panels laid out by one helper, plus earn, link and loading objects.
 * References go into the MenuController last, after every target exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The menu scene: regime, map of levels, garage with the fleet, upgrade panels, earn and links.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// The order matters beyond the menu: GameScene places truck i at x = -20*i and makes index 0
    /// the player car. The garage cars are built in this same order.
    /// </summary>
    public static readonly CarType[] Fleet =
    {
        CarType.UAZ, CarType.KRAZ_Tilt, CarType.Kirovets_Timber, CarType.KAMAZ_FuelTruck,
        CarType.KRAZ_Loader, CarType.MAZ_Timber, CarType.Evacuator, CarType.KAMAZ_Trailer
    };

    /// <summary>The objects that both scenes hold: progress, the ad wrapper and the sounds.</summary>
    public static void Services()
    {
        Add<PlayerData>(Obj("PlayerData"));
        Add<MIBEVO_Show>(Obj("MIBEVO_Show"));
        GameObject audio = Obj("AudioManager");
        Add<AudioManager>(audio, a =>
        {
            // Sound lengths are 2 for win, 2 for fail and 3 for hydraulic.
            a.sounds = new[] { Clip("win", 2), Clip("fail", 2), Clip("hydraulic", 3) };
            a.sawClip = Clip("saw");
            a.logFallClip = Clip("logFall");
            // AddComponent is called directly because Add would return the first AudioSource
            // again, leaving both fields pointing at one source.
            a.soundSource = audio.AddComponent<AudioSource>();
            a.clipSource = audio.AddComponent<AudioSource>();
        });
    }

    public static void Build()
    {
        Services();
        GameObject mainCamera = Obj("MainCamera", null, true, "MainCamera");
        Add<Camera>(mainCamera);
        GameObject garageCamera = Obj("GarageCamera", null, false);
        Add<Camera>(garageCamera);
        GameObject garageCars = Obj("GarageCars");
        foreach (CarType type in Fleet)
        {
            GameObject car = Obj(type.ToString(), garageCars);
            // Each garage car is a bare object named after its type, with a CarView pointing at
            // itself.
            Add<CarView>(car, v => { v.type = type; v.view = car; });
        }

        GameObject canvas = Obj("Canvas");
        GameObject menuObject = Obj("Menu");
        MenuController menu = Add<MenuController>(menuObject);

        GameObject regime = Obj("Regime", canvas);
        GameObject map = Obj("Map", canvas, false);
        Button(regime, "Story", menu.SetGameRegimeStory);
        Button(regime, "Career", menu.SetGameRegimeCareer);
        // The scene name is passed to the menu before the level map is shown.
        Button(regime, "ChooseMap", () => { menu.OnSceneChonsen("game"); map.SetActive(true); });
        GameObject grid = Obj("Grid", map);

        GameObject prefab = Obj("LevelButton");
        Add<ButtonLevel>(prefab, b =>
        {
            b.btn = Add<Button>(prefab);
            b.img = Add<Image>(prefab);
            b.LevelText = Label(prefab, "Number");
        });
        // The level-button prefab is passed to the menu further down through its ButtonLevel
        // component, as PrefabButton.
        Engine.MakeAsset(prefab);

        GameObject garage = Obj("Garage", canvas, false);
        GarageMenu gm = Add<GarageMenu>(garage);
        GameObject arrows = Obj("Arrows", garage);
        GameObject upgrades = Obj("Upgrades", canvas, false);
        GameObject upgrades2 = Obj("Upgrades2", canvas, false);
        GameObject shopButtons = Obj("Shop", garage);
        Button(shopButtons, "OpenUpgrades", () => upgrades.SetActive(true));
        Button(shopButtons, "OpenUpgrades2", () => upgrades2.SetActive(true));
        // The Go button is wired to the garage's buy handler and is also given to the first
        // upgrade controller as u.go.
        Button go = Button(garage, "Go", gm.ClickButtonBuy);
        gm.MoneyText = Label(garage, "Money");
        gm.EngineText = Label(garage, "Engine");
        gm.BreaksText = Label(garage, "Brakes");
        gm.TiresText = Label(garage, "Tires");
        // The arrows step through the garage cars by -1 and +1.
        gm.LeftButton = Button(arrows, "Left", () => gm.ClickButtonArrow(-1));
        gm.RightButton = Button(arrows, "Right", () => gm.ClickButtonArrow(1));
        gm.cheatButton = Button(garage, "Cheat", gm.ClickButtonCheat).gameObject;
        gm.CameraGameObject = garageCamera;
        gm.MainCamera = mainCamera;
        gm.GarageCars = garageCars.transform;
        gm.CarList = new List<CarView>();
        // These are the same embedded tables that the game scene parses.
        gm.Story = Table("story.csv");
        gm.Career = Table("career.csv");
        // Each of these three lists has eight values, as many as there are Fleet entries.
        gm.SpeedList = new List<float> { 40, 55, 60, 65, 50, 70, 75, 80 };
        gm.KList = new List<float> { 30, 45, 50, 40, 55, 60, 50, 65 };
        gm.CostList = new List<int> { 35, 40, 45, 50, 55, 60, 65, 70 };

        UpgradeController shop = Add<UpgradeController>(upgrades, u =>
        {
            u.menu = menu;
            // Only the first panel's Back button is stored on its controller; the second panel's
            // Back only hides its panel.
            u.garageButton = Button(upgrades, "Back", () => upgrades.SetActive(false)).gameObject;
            u.go = go;
        });
        UpgradePanel(upgrades, shop, shop.UpgradeEngine, shop.UpgradeBreaks, shop.UpgradeSteering);
        UpgradeController2 panel = Add<UpgradeController2>(upgrades2);
        Button(upgrades2, "Back", () => upgrades2.SetActive(false));
        UpgradePanel(upgrades2, panel, panel.UpgradeEngine, panel.UpgradeBreaks, panel.UpgradeSteering);

        GameObject earn = Obj("Earn", canvas);
        Add<Button>(earn);
        Add<EarnButton>(earn, e =>
        {
            e.rewardText = Label(earn, "Reward", "+20");
            e.moneyText = Label(canvas, "Money");
        });
        GameObject links = Obj("Links", canvas);
        URLButton url = Add<URLButton>(links);
        Button(links, "FreeGames", url.FreeGamesBtn);
        Button(links, "RateUs", url.RateUs);
        OpenUrl link = Add<OpenUrl>(links, o => o.link = "https://example.com/trucks");
        Button(links, "Link", link.OpenLink);

        GameObject loading = Obj("Loading", canvas, false);
        menu.Loading = loading;
        menu.LoadingSliderProgress = Add<Slider>(Obj("Progress", loading));
        menu.lvl_opened = new Sprite { name = "opened" };
        menu.lvl_blocked = new Sprite { name = "blocked" };
        menu.levelsContainer = map;
        menu.garage = garage;
        menu.garageUI = new[] { arrows, shopButtons };
        menu.gm = gm;
        menu.ParentLevelButtons = grid.transform;
        menu.PrefabButton = prefab.GetComponent<ButtonLevel>();
    }

    /// <summary>The texts and buttons that both upgrade panels hold under the same names.</summary>
    static void UpgradePanel(GameObject panel, Component controller, UnityAction engine, UnityAction brakes, UnityAction steer)
    {
        // The entries are pairs of controller field name and label name, so the field "moneyText"
        // gets the label "Money". Both controller types need every one of these fields, or Wire
        // throws.
        string[] texts =
        {
            "moneyText", "Money", "engineText", "EnginePrice", "breaksText", "BrakesPrice", "steerText", "SteerPrice",
            "engineLevelText", "EngineLevel", "breaksLevelText", "BrakesLevel", "steerLevelText", "SteerLevel"
        };
        for (int i = 0; i < texts.Length; i += 2)
        {
            Wire(controller, texts[i], Label(panel, texts[i + 1]));
        }
        Wire(controller, "engineButton", Button(panel, "Engine", engine));
        Wire(controller, "breaksButton", Button(panel, "Brakes", brakes));
        // The Steer button is stored in the field named towButton.
        Wire(controller, "towButton", Button(panel, "Steer", steer));
    }
}
