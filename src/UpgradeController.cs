/*
 * Garage upgrade screen for the car picked in the menu. On enable it looks up that car, then shows
 * the gold, the price of each stat's next level and the buttons. Each upgrade method checks the
 * price against Gold, pays it, raises the level, refreshes the screen and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeController : MonoBehaviour
{
    public MenuController menu;

    public Text moneyText;

    public Text engineText;
    public Text breaksText;
    public Text steerText;

    public Text engineLevelText;
    public Text breaksLevelText;
    public Text steerLevelText;

    public GameObject garageButton;

    public GameObject garageCamera;

    public Button engineButton;
    public Button breaksButton;
    public Button towButton;
    public Button go;
    [Header("Camera")]
    public GameObject mainCamera;
    [Header("Camera")]
    public GameObject uazCamera;
    [Header("Camera")]
    public GameObject zilCamera;
    [Header("Camera")]
    public GameObject krazCamera;
    [Header("Camera")]
    public GameObject uralCamera;
    [Header("Camera")]
    public GameObject mazCamera;
    PlayerCar plCar;
    void OnEnable()
    {
        go.gameObject.SetActive(true);
        // plCar must be set before UpdateValues, because every price lookup and max check reads
        // its levels.
        plCar = PlayerData.instance.GetCarOfType(menu.carType);
        garageButton.SetActive(true);
        UpdateValues();
    }
    /// <summary>
    /// Prices are read from the PlayerData lists indexed by the car's current level, so the text
    /// shows the cost of the next upgrade. For a maxed stat the old text is left as it was.
    /// </summary>
    private void UpdateValues()
    {
        moneyText.text = PlayerData.Gold.ToString();
        if (!MaxEngineUpgrade)
        {
            engineText.text = PlayerData.EngineUpgrade[plCar.EngineUpgrade].ToString();
        }
        if (!MaxBreaksUpgrade)
        {
            breaksText.text = PlayerData.BreaksUpgrade[plCar.BrakeUpgrade].ToString();
        }
        if (!MaxTiresUpgrade)
        {
            steerText.text = PlayerData.SteerUpgrade[plCar.SteerUpgrade].ToString();
        }

        engineLevelText.text = "+ 10";
        breaksLevelText.text = "+ 10";
        steerLevelText.text = "+ 10";

        // Also asks the menu's gm object to refresh its own values, so gold spent here shows there
        // too.
        menu.gm.UpdateValues();

        HideUpgradeButtons();
    }

    bool MaxEngineUpgrade { get { return plCar.EngineUpgrade > PlayerData.EngineUpgrade.Count; } }
    bool MaxBreaksUpgrade { get { return plCar.BrakeUpgrade > PlayerData.BreaksUpgrade.Count; } }
    bool MaxTiresUpgrade { get { return plCar.SteerUpgrade > PlayerData.SteerUpgrade.Count; } }
    void HideUpgradeButtons()
    {
        engineButton.gameObject.SetActive(!MaxEngineUpgrade);
        breaksButton.gameObject.SetActive(!MaxBreaksUpgrade);
        // The tow button is tied to the steering level, not a separate stat.
        towButton.gameObject.SetActive(!MaxTiresUpgrade);
    }

    /// <summary>
    /// Example: engine level 1 with prices [100, 200, 300] and 500 gold costs 200, leaving 300 gold
    /// and level 2. With less gold than the price, nothing changes.
    /// </summary>
    public void UpgradeEngine()
    {
        if (plCar.EngineUpgrade <= PlayerData.EngineUpgrade.Count)
            if (PlayerData.EngineUpgrade[plCar.EngineUpgrade] <= PlayerData.Gold)
            {
                //pay
                PlayerData.Gold -= PlayerData.EngineUpgrade[plCar.EngineUpgrade];
                //upgrade
                plCar.EngineUpgrade++;
                //update
                UpdateValues();
                // Saving comes after UpdateValues, so the stored gold and level match what the
                // screen now shows.
                PlayerData.instance.SaveData();
            }
        
    }
    public void UpgradeBreaks()
    {
        if (plCar.BrakeUpgrade <= PlayerData.BreaksUpgrade.Count)
            if (PlayerData.BreaksUpgrade[plCar.BrakeUpgrade] <= PlayerData.Gold)
            {
                //pay
                PlayerData.Gold -= PlayerData.BreaksUpgrade[plCar.BrakeUpgrade];
                //upgrade
                plCar.BrakeUpgrade++;
                //update
                UpdateValues();
                PlayerData.instance.SaveData();
            }
        
    }
    public void UpgradeSteering()
    {
        if (plCar.SteerUpgrade <= PlayerData.SteerUpgrade.Count)
            if (PlayerData.SteerUpgrade[plCar.SteerUpgrade] <= PlayerData.Gold)
            {
                //pay
                PlayerData.Gold -= PlayerData.SteerUpgrade[plCar.SteerUpgrade];
                //upgrade
                plCar.SteerUpgrade++;
                //update
                UpdateValues();
                PlayerData.instance.SaveData();
            }
        
    }
}
