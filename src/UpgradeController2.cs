/*
 * Upgrade shop for the player's current car. On enable it refreshes the gold, price and level
 * labels. Each upgrade method buys the next engine, brake or steering level when gold covers its
 * price, then refreshes the labels and saves. Prices come from PlayerData lists indexed by the
 * current level, and each button is disabled once its level reaches the list's Count. The steering
 * button is the field towButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeController2 : MonoBehaviour
{

    public Text moneyText;
    public Text engineText;
    public Text breaksText;
    public Text steerText;

    public Text engineLevelText;
    public Text breaksLevelText;
    public Text steerLevelText;

    public Button engineButton;
    public Button breaksButton;
    public Button towButton;

    PlayerCar plCar;

    void OnEnable()
    {
        // Reloaded on each enable, so reopening the shop follows a change of current car.
        plCar = PlayerData.instance.GetCurrentCar();
        UpdateValues();
    }

    void UpdateValues()
    {
        moneyText.text = PlayerData.Gold.ToString();

        // Prices are keyed by level 1 to Count; past the last level there is none to show.
        if (plCar.EngineUpgrade <= PlayerData.EngineUpgrade.Count)
            engineText.text = PlayerData.EngineUpgrade[plCar.EngineUpgrade].ToString();
        if (plCar.BrakeUpgrade <= PlayerData.BreaksUpgrade.Count)
            breaksText.text = PlayerData.BreaksUpgrade[plCar.BrakeUpgrade].ToString();
        if (plCar.SteerUpgrade <= PlayerData.SteerUpgrade.Count)
            steerText.text = PlayerData.SteerUpgrade[plCar.SteerUpgrade].ToString();

        // Level labels are written on every refresh, so they stay right after a purchase.
        engineLevelText.text = "LEVEL " + plCar.EngineUpgrade.ToString();
        breaksLevelText.text = "LEVEL " + plCar.BrakeUpgrade.ToString();
        steerLevelText.text = "LEVEL " + plCar.SteerUpgrade.ToString();

        // Level Count or above means fully upgraded, so the button is disabled.
        if (plCar.EngineUpgrade >= PlayerData.EngineUpgrade.Count)
            engineButton.interactable = false;
        else
            engineButton.interactable = true;

        if (plCar.BrakeUpgrade >= PlayerData.BreaksUpgrade.Count)
            breaksButton.interactable = false;
        else
            breaksButton.interactable = true;
        if (plCar.SteerUpgrade >= PlayerData.SteerUpgrade.Count)
            towButton.interactable = false;
        else
            towButton.interactable = true;
    }

    public void UpgradeEngine()
    {
        // Example: gold 300 and a level-2 price of 250 leave gold 50 and level 3; with too little
        // gold nothing changes.
        if(plCar.EngineUpgrade <= PlayerData.EngineUpgrade.Count && PlayerData.EngineUpgrade[plCar.EngineUpgrade] <= PlayerData.Gold)
        {
            PlayerData.Gold -= PlayerData.EngineUpgrade[plCar.EngineUpgrade];
            plCar.EngineUpgrade++;
            UpdateValues();
            PlayerData.instance.SaveData();
        }
    }

    public void UpgradeBreaks()
    {
        // Same purchase steps as UpgradeEngine, for the brake level.
        if (plCar.BrakeUpgrade <= PlayerData.BreaksUpgrade.Count && PlayerData.BreaksUpgrade[plCar.BrakeUpgrade] <= PlayerData.Gold)
        {
            PlayerData.Gold -= PlayerData.BreaksUpgrade[plCar.BrakeUpgrade];
            plCar.BrakeUpgrade++;
            UpdateValues();
            PlayerData.instance.SaveData();
        }
    }

    public void UpgradeSteering()
    {
        // Same purchase steps again, for the steering level.
        if (plCar.SteerUpgrade <= PlayerData.SteerUpgrade.Count && PlayerData.SteerUpgrade[plCar.SteerUpgrade] <= PlayerData.Gold)
        {
            PlayerData.Gold -= PlayerData.SteerUpgrade[plCar.SteerUpgrade];
            plCar.SteerUpgrade++;
            UpdateValues();
            PlayerData.instance.SaveData();
        }
    }
}
