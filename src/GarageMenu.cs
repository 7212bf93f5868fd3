/*
 * Drives the garage car-selection screen. Init parses the story and career text assets into
 * level-to-car tables, caches the player's car count and finds the menu controller, which OnEnable
 * relies on. OnEnable swaps to the garage camera, collects the car views under GarageCars and
 * selects the view matching the menu's car type. Arrow clicks shift the index, and ShowSelectCar
 * marks that PlayerData car as current, shows only its view and refreshes the stats. Buying saves
 * player data and has the menu start the game.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class GarageMenu : MonoBehaviour
{
    public Text MoneyText;
    public Text CostText;
    public Text EngineText;
    public Text BreaksText;
    public Text TiresText;

    public Button LeftButton;
    public Button RightButton;

    public GameObject cheatButton;

    public Image CoinSpriteImage;

    public GameObject CameraGameObject;
    public GameObject MainCamera;

    public Transform GarageCars;
    public List<CarView> CarList;

    public Dictionary<int, CarType> DictCarStory;
    public Dictionary<int, CarType> DictCarCareer;

    public TextAsset Story;
    public TextAsset Career;
    public List<float> SpeedList;
    public List<float> KList;

    public List<int> CostList;

    public int numberCar;
    int countCar;

    public void Parse()
    {
        DictCarStory = new Dictionary<int, CarType>();
        DictCarCareer = new Dictionary<int, CarType>();

        // Splitting on the characters of Environment.NewLine with empty entries removed drops
        // blank lines. Each remaining line maps its zero-based index to the car type named in its
        // first comma field, so a third line starting with a type name becomes key 2. Enum.Parse
        // throws on a name that is not a CarType.
        string[] lines = Story.text.Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < lines.Length; i++)
        {
            var line = lines[i];
            string[] values = line.Split(new char[] { ',' });
            CarType c = (CarType)System.Enum.Parse(typeof(CarType), values[0]);
            DictCarStory.Add(i, c);
        }

        lines = Career.text.Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < lines.Length; i++)
        {
            var line = lines[i];
            string[] values = line.Split(new char[] { ',' });
            CarType c = (CarType)System.Enum.Parse(typeof(CarType), values[0]);
            DictCarCareer.Add(i, c);
        }
    }

    PlayerCar playerCurrentCar;
    MenuController menu;
    public void Init()
    {
        Parse();
        numberCar = 0;
        countCar = PlayerData.instance.playerCars.Length;
        menu = FindObjectOfType<MenuController>();
    }

    void OnEnable()
    {
        cheatButton.SetActive(Debug.isDebugBuild);

        if (CameraGameObject != null)
        {
            CameraGameObject.SetActive(true);
        }
        if (MainCamera != null)
        {
            MainCamera.SetActive(false);
        }
        // Car views are gathered only when the list is empty, and all start hidden so
        // ShowSelectCar can reveal one.
        if (CarList == null || (CarList != null && CarList.Count == 0))
        {
            CarList = new List<CarView>(GarageCars.GetComponentsInChildren<CarView>());
            foreach (var car in CarList)
            {
                car.gameObject.SetActive(false);
            }
        }

        countCar = PlayerData.instance.playerCars.Length;
        // The index found here is used both for CarList and for PlayerData cars, so both lists are
        // expected to share the same order.
        var current_car = CarList.FirstOrDefault(car => car.type == menu.carType);
        numberCar = CarList.IndexOf(current_car);
        SetCurrentCar(numberCar);
        ShowSelectCar();
    }

    void OnDisable()
    {
        if (MainCamera != null)
        {
            MainCamera.SetActive(true);
        }
        if (CameraGameObject != null)
        {
            CameraGameObject.SetActive(false);
        }
    }

    public void ClickButtonArrow(int direction)
    {
        // There is no bounds check here; ShowSelectCar disables the arrow buttons at either end.
        numberCar += direction;
        ShowSelectCar();
    }

    public void ShowSelectCar()
    {
        // Right is limited by the PlayerData car count: with 4 cars, index 3 disables it.
        LeftButton.interactable = numberCar > 0;
        RightButton.interactable = numberCar < countCar - 1;
        SetCurrentCar(numberCar);
        foreach (var car in CarList)
        {
            car.gameObject.SetActive(false);
        }
        CarList[numberCar].gameObject.SetActive(true);
        UpdateValues();
    }

    public void UpdateValues()
    {
        MoneyText.text = PlayerData.Gold.ToString();
        // Each stat is the base value for this index plus 10 per upgrade level above 1: base 120
        // with EngineUpgrade 3 shows 140. The tire value takes its base from CostList.
        float engine = SpeedList[numberCar] + (playerCurrentCar.EngineUpgrade - 1) * 10;
        float breaks = KList[numberCar] + (playerCurrentCar.BrakeUpgrade - 1) * 10;
        float tires = CostList[numberCar] + (playerCurrentCar.SteerUpgrade - 1) * 10;
        EngineText.text = engine.ToString();
        BreaksText.text = breaks.ToString();
        TiresText.text = tires.ToString();
    }
    /// <summary>
    /// Picks the first car flagged current; if none is flagged, car 0 is chosen and flagged.
    /// </summary>
    void SetInitialCarNumber()
    {
        numberCar = -1;
        for (int i = 0; i < PlayerData.instance.playerCars.Length; i++)
        {
            if (PlayerData.instance.playerCars[i].current)
            {
                numberCar = i;
                break;
            }
        }

        if (numberCar == -1)
        {
            numberCar = 0;
            PlayerData.instance.playerCars[0].current = true;
        }
    }

    /// <summary>
    /// Leaves only the car at carNumber flagged current; an out-of-range number clears every flag
    /// and leaves playerCurrentCar null.
    /// </summary>
    public void SetCurrentCar(int carNumber)
    {
        playerCurrentCar = null;
        for (int i = 0; i < PlayerData.instance.playerCars.Length; i++)
        {
            if (i == carNumber)
            {
                playerCurrentCar = PlayerData.instance.playerCars[i];
                PlayerData.instance.playerCars[i].current = true;
            }
            else
            {
                PlayerData.instance.playerCars[i].current = false;
            }
        }
    }

    public void ClickButtonBuy()
    {
        // Unity's null check skips this until Init has found a MenuController.
        if (menu)
        {
            PlayerData.instance.SaveData();
            menu.StartGame();
        }
    }
    public void ClickButtonCheat()
    {
        // The cheat button is shown only in debug builds, as set in OnEnable.
        PlayerData.Gold += 10000;
        UpdateValues();
    }
}
