/*
 * Runs the main menu. Start initializes the garage menu, loads player data and builds fifteen
 * level buttons. Choosing a scene unlocks buttons up to the highest level reached in the current
 * regime. LoadLevel takes the car for that level from the garage tables and opens the garage.
 * StartGame saves the regime and level into PlayerData and loads the chosen scene asynchronously,
 * showing progress on a slider.
 */
using Fyber;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Chooses which level table and which unlock progress the menu uses.
/// </summary>
public enum GameRegime
{
    Story, Career
}

public class MenuController : MonoBehaviour
{
    public bool OpenAllLevel;
    public Sprite lvl_opened;
    public Sprite lvl_completed;
    public Sprite lvl_blocked;
    public List<ButtonLevel> lvl_buttons;
    public GameObject levelsContainer;
    public GameObject garage;
    public GameObject[] garageUI;
    public GarageMenu gm;
    int currentLevel;
    public CarType carType;

    public GameRegime gameRegime;

    public Transform ParentLevelButtons;
    public ButtonLevel PrefabButton;

    /// <summary>
    /// In story mode, levels 1 to 20 map to a fixed car type and other numbers keep the current
    /// one; story mode hides the garage UI objects, while career mode shows them.
    /// </summary>
    public void OnLevelButtonClick()
    {
        if (gameRegime == GameRegime.Story)
        {
            switch (currentLevel)
            {
                case 1:
                    SetCarType("UAZ");
                    break;
                case 2:
                    SetCarType("Zil");
                    break;
                case 3:
                    SetCarType("Zil");
                    break;
                case 4:
                    SetCarType("Ural");
                    break;
                case 5:
                    SetCarType("Kraz");
                    break;
                case 6:
                    SetCarType("UAZ");
                    break;
                case 7:
                    SetCarType("UAZ");
                    break;
                case 8:
                    SetCarType("Maz");
                    break;
                case 9:
                    SetCarType("Maz");
                    break;
                case 10:
                    SetCarType("Zil");
                    break;
                case 11:
                    SetCarType("Ural");
                    break;
                case 12:
                    SetCarType("UAZ");
                    break;
                case 13:
                    SetCarType("Maz");
                    break;
                case 14:
                    SetCarType("Maz");
                    break;
                case 15:
                    SetCarType("Kraz");
                    break;
                case 16:
                    SetCarType("Kraz");
                    break;
                case 17:
                    SetCarType("Ural");
                    break;
                case 18:
                    SetCarType("UAZ");
                    break;
                case 19:
                    SetCarType("Maz");
                    break;
                case 20:
                    SetCarType("Zil");
                    break;
                default:
                    break;
            }
            garage.SetActive(true);
            foreach (var item in garageUI)
            {
                item.SetActive(false);
            }
            ForGarage();
        }
        else
        {
            garage.SetActive(true);
            foreach (var item in garageUI)
            {
                item.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Only one car type has a case: it selects car index 0 and refreshes the garage view, and
    /// other types leave the selection unchanged.
    /// </summary>
    void ForGarage()
    {
        switch (carType)
        {
            case CarType.UAZ:
                {
                    gm.numberCar = 0;
                    gm.ShowSelectCar();
                    break;
                }
        }
    }

    public void SetGameRegimeCareer()
    {
        gameRegime = GameRegime.Career;
        PlayerData.GameRegime = gameRegime;
    }
    public void SetGameRegimeStory()
    {
        gameRegime = GameRegime.Story;
        PlayerData.GameRegime = gameRegime;
    }

    public void SetLevelButtons()
    {
        lvl_buttons = new List<ButtonLevel>();
        // Buttons are numbered 0 to 14; the unlock methods below index exactly these fifteen.
        for (int i = 0; i < 15; i++)
        {
            ButtonLevel newButton = Instantiate(PrefabButton);
            newButton.Set(i, this);
            newButton.transform.SetParent(ParentLevelButtons);
            lvl_buttons.Add(newButton);
        }
    }

    private void Start()
    {
        // gm.Init runs before LoadData, so the car count it caches reflects data before loading;
        // GarageMenu.OnEnable reads the count again.
        gm.Init();
        PlayerData.instance.LoadData();
        SetLevelButtons();
    }

    public string levelName = string.Empty;
    /// <summary>
    /// Stores the scene for StartGame and refreshes the button unlock state for the active regime.
    /// </summary>
    public void OnSceneChonsen(string sceneName)
    {
        levelName = sceneName;
        if (gameRegime == GameRegime.Story)
        {
            OpenLevelsStory();
        }
        else if (gameRegime == GameRegime.Career)
        {
            OpenLevelsCareer();
        }
    }

    public void OpenLevelsCareer()
    {
        int highestLevel = 0;
        if (OpenAllLevel)
            highestLevel = 15;
        else
            highestLevel = PlayerData.highestLevelCareer;

        // Buttons whose index is below highestLevel are open: highestLevel 3 opens buttons 0, 1
        // and 2 and blocks the rest.
        for (int i = 0; i < 15; i++)
        {
            var act = i < highestLevel;
            lvl_buttons[i].btn.interactable = act;
            lvl_buttons[i].LevelText.enabled = act;

            lvl_buttons[i].img.sprite = act ? lvl_opened : lvl_blocked;
        }
        // The button at highestLevelCareer - 1 is forced open as well, which needs the stored
        // value to be between 1 and 15 to stay in range.
        lvl_buttons[PlayerData.highestLevelCareer - 1].img.sprite = lvl_opened;
        lvl_buttons[PlayerData.highestLevelCareer - 1].LevelText.enabled = true;
        lvl_buttons[PlayerData.highestLevelCareer - 1].btn.interactable = true;
    }
    public void OpenLevelsStory()
    {
        int highestLevel = 0;
        if (OpenAllLevel)
            highestLevel = 15;
        else
            highestLevel = PlayerData.highestLevelStory;
        for (int i = 0; i < 15; i++)
        {
            var act = i < highestLevel;
            lvl_buttons[i].btn.interactable = act;
            lvl_buttons[i].LevelText.enabled = act;

            lvl_buttons[i].img.sprite = act ? lvl_opened : lvl_blocked;
        }
        // Same rule as in career mode: highestLevelStory must be between 1 and 15.
        lvl_buttons[PlayerData.highestLevelStory - 1].img.sprite = lvl_opened;
        lvl_buttons[PlayerData.highestLevelStory - 1].LevelText.enabled = true;
        lvl_buttons[PlayerData.highestLevelStory - 1].btn.interactable = true;
    }

    public void SetCarType(string type)
    {
        // Enum.Parse throws ArgumentException for a name that is not a CarType member.
        carType = (CarType)System.Enum.Parse(typeof(CarType), type);
    }

    public void StartGame()
    {
        // currentLevel comes from LoadLevel(int) and levelName from OnSceneChonsen, so both must
        // have run first.
        LoadLevel(currentLevel, levelName);
    }

    /// <summary>
    /// The level number is used as a key into the zero-based line tables parsed by GarageMenu; a
    /// missing key is logged and rethrown. On success, the garage is shown and the level list is
    /// hidden.
    /// </summary>
    public void LoadLevel(int lvl)
    {
        currentLevel = lvl;
        try
        {
            carType = (gameRegime == GameRegime.Story) ? gm.DictCarStory[lvl] : gm.DictCarCareer[lvl];
        }
        catch (Exception)
        {
            Debug.Log(lvl);
            throw;
        }
        gm.gameObject.SetActive(true);
        levelsContainer.gameObject.SetActive(false);
    }

    void LoadLevel(int lvl, string scene)
    {
        // Regime and level are saved before the scene load begins.
        PlayerData.GameRegime = gameRegime;
        PlayerData.missionLevel = lvl;
        PlayerData.instance.SaveData();
        Loading.SetActive(true);

        StartCoroutine(cr_LoadLevel(scene));
    }
    public GameObject Loading;
    public Slider LoadingSliderProgress;
    IEnumerator cr_LoadLevel(string scene)
    {
        // The slider mirrors the load progress, from 0 toward 1, each frame until the operation
        // reports done.
        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        while (!ao.isDone)
        {
            LoadingSliderProgress.value = ao.progress;
            yield return null;
        }
        yield return null;
        ao.allowSceneActivation = true;
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        // Deletes every PlayerPrefs key for the application; it is reachable from the inspector
        // context menu.
        PlayerPrefs.DeleteAll();
    }
}
