/*
 * Runs a level scene. Awake initializes the object pool and task controller, picks and places the
 * player's car for the current task, then initializes bots; Start loads saved data, binds the gold
 * text, applies steering and shows the task's cargo. The lazily found static instance is shared by
 * triggers and UI buttons. Winning and losing both pause with Time.timeScale 0, show an ad and a
 * menu, while restart, menu and next level set timeScale back to 1 and load scenes asynchronously
 * through cr_LoadLevel. The diff-lock and low-gear toggles change the player's RCCCarControllerV2
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    private static GameManager _instance = null;

    /// <summary>
    /// Found with FindObjectOfType on first use and cached. If no GameManager exists it returns
    /// null, and the search is retried on the next access.
    /// </summary>
    public static GameManager instance
	{
		get
		{
			if (_instance == null) 
			{
				_instance = GameObject.FindObjectOfType<GameManager>();
			}
			return _instance;
		}
	}

    public BotController botController;
	public MonoPull pull;

    [Tooltip("Mission regime win menu")]
    public WinScreen winMenu;
    [Tooltip("FreeRide regime win menu")]
    public WinScreen taskCompletionMenu;

    public TaskController taskController;
    
    public Text moneyText;
    public GameObject lose_screen;
    public GameObject lostLogMessage;
    public TextManager textManager;

    [Header("Tutorials")]
    public GameObject tutorialObject;
    public GameObject tutorialLogging;
    public GameObject tutorialTow;

    [Header("GUIs")]
    [Tooltip("Shared between all cars GUI")]
    public GameObject commonGUI;
    [Tooltip("Shared between all cars car GUI")]
    public GameObject commonCarGUI;

    public Button loggingTruckSwitchButton;

    public GameObject lowOnButton;
    public GameObject lowOffButton;

    /// <summary>
    /// True while low gear is engaged. Only LowGear flips it.
    /// </summary>
    bool lowGear;

    public GameObject diffLockOnButton;
    public GameObject diffLockOffButton;

    public bool rain;
    bool diffLock;

    public Transform playerTransform;

    [Header("Offroad Settings")]
    public bool inDirt;
    public Image DirtImage;

    public AudioSource MudAudioSource;
    public AudioSource SplashAudioSource;

    public CarView[] cars;
    public CarView playerCar;
    [Tooltip("Respawn points")]
    public Transform[] resPoints;

    /// <summary>
    /// Looked up by name in ChooseCar. Only the one matching the task's trailer type is shown.
    /// </summary>
    GameObject EvacuatedUAZ;
    GameObject EvacuatedKAMAZ;

    public LoadingScreen LodadScreen;

    /// <summary>
    /// ChooseCar reads taskController.currentTask, so the task controller must be initialized
    /// first. Bots are initialized last, after playerCar and playerTransform are set.
    /// </summary>
    void Awake()
    {
        pull.Init();
        taskController.Init();
        ChooseCar();
        botController.Init();
    }

    /// <summary>
    /// Resets time scale whenever a scene finishes loading, so a scene loaded from a paused state
    /// does not start frozen.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Time.timeScale = 1;
    }

    void Start()
    {

        taskController.MissionCompleted += ShowWinMenu;

        SceneManager.sceneLoaded += OnSceneLoaded;
        
        PlayerData.instance.LoadData();


        moneyText.text = PlayerData.Gold.ToString();
        // The handler goes on a static event and is not removed here, so it can outlive this
        // scene. The null check skips the update once moneyText has been destroyed.
        PlayerData.GoldChanged += () =>
        {
            if (moneyText != null)
            {
                moneyText.text = PlayerData.Gold.ToString();

            }
        };

        // Needs playerTransform, which ChooseCar set during Awake.
        SetStereringType(PlayerData.steeringType);

        CheckTutorialComplition();

        // Log delivery starts with logs loaded and blocks switching to the logging truck. Barrel
        // delivery only shows the barrels.
        if (taskController.currentTask.actionRequired == ItemType.LogDelivery)
        {
            playerCar.logs.SetActive(true);
            loggingTruckSwitchButton.interactable = false;
        }
        if (taskController.currentTask.actionRequired == ItemType.BarrelDelivery)
        {
            playerCar.barrels.SetActive(true);
        }
    }

    void ChooseCar()
    {

        // Story takes the task's car and Career the player's current car. First throws if no car
        // matches. In any other regime, playerCar keeps its inspector value.
        if (PlayerData.GameRegime == GameRegime.Story)
        {
            foreach (CarView carv in cars)
            {
                carv.view.SetActive(false);
            }

            playerCar = cars.First(car => car.type == taskController.currentTask.carType);
        }
        else if (PlayerData.GameRegime == GameRegime.Career)
        {
            foreach (CarView carv in cars)
            {
                carv.view.SetActive(false);
				// Career also disables every car's controller and particles. Story only hides
				// the views.
				carv.view.GetComponent<RCCCarControllerV2>().enabled = false;
                var pss = carv.view.GetComponentsInChildren<ParticleSystem>();
                foreach (var ps in pss)
                {
                    ps.gameObject.SetActive(false);
                }
            }

            playerCar = cars.First(car => car.type == PlayerData.instance.GetCurrentCar().type);
        }

        // Enabling the controller here undoes, for the chosen car only, the Career pass that
        // disabled every controller.
        playerCar.view.SetActive(true);
		playerCar.view.GetComponent<RCCCarControllerV2> ().enabled = true;

        if (taskController.currentTask.night == true)
        {
            playerCar.GetComponent<RCCCarControllerV2>().headLightsOn = true;
            

        }

        // Turns the chosen car's particle systems back on, since Career hid them for all cars.
        var pss2 = playerCar.view.GetComponentsInChildren<ParticleSystem>();

        foreach (var ps in pss2)
        {
            ps.gameObject.SetActive(true);
        }

        Transform dirtParticles = playerCar.transform.FindChild("DirtParticles");
        // The loop stops at childCount - 1, so the last child is left unchanged. Example: with 4
        // children, children 0, 1 and 2 are enabled.
        for (int i = 0; i < dirtParticles.childCount - 1; i++)
        {
            dirtParticles.GetChild(i).gameObject.SetActive(true);
        }
        
        instance.inDirt = false;
        playerTransform = playerCar.transform;

        // Points the scene's car camera at the chosen car.
        FindObjectOfType<RCCCarCamera>().playerCar = playerTransform;


        commonGUI.SetActive(true);
        commonCarGUI.SetActive(true);

        // A task start position is optional. When it is set, the car takes both its position and
        // rotation.
        if (taskController.currentTask.StartPosition != null)
        {
            instance.playerTransform.position = taskController.currentTask.StartPosition.position;
            instance.playerTransform.rotation = taskController.currentTask.StartPosition.rotation;
        }

        // Both evacuated vehicles are hidden first. Then only the one matching the task's trailer
        // type is re-shown and joined, through its Rigidbody, to the player car's Evacuator.
        EvacuatedUAZ = GameObject.Find("EvacuatedUAZ");
        EvacuatedKAMAZ = GameObject.Find("EvacuatedKAMAZ");

        //evacuating
        if (EvacuatedUAZ)
        {
            EvacuatedUAZ.SetActive(false);
        }
        if (EvacuatedKAMAZ)
        {
            EvacuatedKAMAZ.SetActive(false);
        }

        if (taskController.currentTask.actionRequired == ItemType.TrailerUAZ)
        {
            EvacuatedUAZ.SetActive(true);
            if (instance.playerCar)
            {
                instance.playerCar.GetComponent<Evacuator>().Join(EvacuatedUAZ.GetComponent<Rigidbody>());
            }
        }
        else
        {
            if (taskController.currentTask.actionRequired == ItemType.TrailerKAMAZ)
            {
                Debug.LogFormat("PlayerCar = {0}", instance.playerCar);
                EvacuatedKAMAZ.SetActive(true);
                if (instance.playerCar)
                {
                    instance.playerCar.GetComponent<Evacuator>().Join(EvacuatedKAMAZ.GetComponent<Rigidbody>());
                }
            }
        }

    }

    void CheckTutorialComplition()
    {
    }

    /// <summary>
    /// Marks the tutorial done and saves it at once.
    /// </summary>
    public void TutorialCompleted()
    {
        PlayerData.instance.TutorialCompleted();
        PlayerData.instance.SaveData();
    }

    /// <summary>
    /// Runs when the task controller raises MissionCompleted. It asks for a rating after mission
    /// levels 1, 3 and 5, then plays the win sound, shows an ad and pauses.
    /// </summary>
    public void ShowWinMenu()
    {
        Debug.Log(PlayerData.missionLevel);
        if (PlayerData.missionLevel == 1 || PlayerData.missionLevel == 3 || PlayerData.missionLevel == 5)
            AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();

        AudioManager.instance.PlaySound("win");

        MIBEVO_Show.Instance.ShowNow();

        Pause();
        Debug.LogFormat("HighestLevel = {0}, MissionLevel = {1}", PlayerData.HighestLevel, PlayerData.missionLevel);
        // Unlocks the next mission only when the newest unlocked one is won. Example: missionLevel
        // 4 with HighestLevel 5 becomes 6, while replaying level 2 changes nothing. It stops
        // growing at 15, the number of levels: the last one is missionLevel 14.
        if(PlayerData.missionLevel + 1 == PlayerData.HighestLevel)
        {
            if(PlayerData.missionLevel < 14)
            {
                PlayerData.HighestLevel++;
            }
        }
        // The task's reward is added on every win, including replays.
        taskController.AddGold(taskController.currentTask.reward);
        
        PlayerData.instance.SaveData();


        taskController.gameGUI.SetActive(false);

        winMenu.Show(taskController.currentTask.reward);
        instance.commonGUI.SetActive(false);
        PlayerData.instance.SaveData();
    }

    /// <summary>
    /// The buttons show the state being entered. Turning the lock on sets difflock and manual
    /// gearing on the car. Turning it off clears difflock and restores automatic gearing.
    /// </summary>
    public void DiffLock()
    {
        if (instance.diffLock)
        {
            diffLockOnButton.SetActive(false);
            diffLockOffButton.SetActive(true);
        }
        else
        {
            diffLockOnButton.SetActive(true);
            diffLockOffButton.SetActive(false);
        }

        RCCCarControllerV2 car = playerTransform.GetComponent<RCCCarControllerV2>();

        if (diffLock)
        {
            car.automaticGear = true;
            car.difflock = false;
            diffLock = false;
        }
        else
        {
            car.automaticGear = false;
            car.difflock = true;
            diffLock = true;
        }
    }

    /// <summary>
    /// Entering low gear doubles engineTorque and halves maxspeed, and leaving it reverses both.
    /// Example: torque 400 and maxspeed 120 become 800 and 60, then return to 400 and 120.
    /// </summary>
    public void LowGear()
    {
        if (instance.lowGear)
        {
            lowOnButton.SetActive(false);
            lowOffButton.SetActive(true);
        }
        else
        {
            lowOnButton.SetActive(true);
            lowOffButton.SetActive(false);
        }

        RCCCarControllerV2 car = playerTransform.GetComponent<RCCCarControllerV2>();

        if (lowGear)
        {
            car.automaticGear = true;
            car.engineTorque = car.engineTorque / 2;
            car.maxspeed = car.maxspeed * 2;

            lowGear = false;
        }
        else
        {
            // Drops to gear 0 on entry unless the car is reversing.
            if (!car.reverseGear)
            {
                car.currentGear = 0;
            }
            car.automaticGear = false;
            car.engineTorque = car.engineTorque * 2;
            car.maxspeed = car.maxspeed / 2;

            lowGear = true;
        }

    }

    /// <summary>
    /// Same pause and GUI teardown as a win, but shows the lose screen and the fail sound, with no
    /// reward or save.
    /// </summary>
    public void GameOver()
    {
        Pause();

        taskController.gameGUI.SetActive(false);
        instance.commonGUI.SetActive(false);
        lose_screen.SetActive(true);
        AudioManager.instance.PlaySound("fail");

        MIBEVO_Show.Instance.ShowNow();
    }

	/// <summary>
	/// Counts with unscaledDeltaTime, so the two-second wait still advances while Pause has time
	/// scale at 0.
	/// </summary>
	private IEnumerator InvokeAdOnLevelEnded()
	{
		float timeElapsed = 0f;
		while (timeElapsed < 2f) 
		{
			timeElapsed += Time.unscaledDeltaTime;
			yield return null;
		}

		MIBEVO_Show.Instance.ShowNow ();
	}

    /// <summary>
    /// Freezes physics and scaled time. Play or a finished scene load undoes it.
    /// </summary>
    public void Pause()
    {
        Time.timeScale = 0;
    }

    public void Play()
    {
        Time.timeScale = 1;
    }

    public void Restart()
    {
        Play();
        // Reloads the game scene with the same mission level.
        StartCoroutine(cr_LoadLevel("game"));
    }

    public void Menu()
    {
        Play();
        StartCoroutine(cr_LoadLevel("menu"));
    }

    public void NextLevel()
    {
        // Missions stop at the 15th (missionLevel 14). After it the game goes back to the menu.
        if (PlayerData.missionLevel >= 14)
        {
            Menu();
            return;
        }
        Play();
        // The new level is saved before the game scene reloads.
        PlayerData.missionLevel++;
        PlayerData.instance.SaveData();
        StartCoroutine(cr_LoadLevel("game"));
    }

	/// <summary>
	/// Copies the load progress to the loading screen every frame until the load is done, then
	/// waits a few frames and unpauses.
	/// </summary>
	IEnumerator cr_LoadLevel (string scene)
	{
		AsyncOperation ao = SceneManager.LoadSceneAsync (scene);
		while (!ao.isDone) 
		{
			LodadScreen.value = ao.progress;
			yield return null;
		}
		yield return null;
		ao.allowSceneActivation = true;
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		Play ();
	}

    /// <summary>
    /// Under the unlock rule in ShowWinMenu, HighestLevel - 1 is the missionLevel of the newest
    /// unlocked mission. Example: HighestLevel 6 loads missionLevel 5.
    /// </summary>
    [ContextMenu("LoadHigest")]
    public void LoadLast()
    {
        PlayerData.missionLevel = PlayerData.HighestLevel - 1;
        StartCoroutine(cr_LoadLevel("game"));
    }

    /// <summary>
    /// Mode 1 uses the on-screen steering wheel, 2 the accelerometer, and 3 neither. Any other
    /// value is still stored and saved but leaves the car's controls unchanged.
    /// </summary>
    public void SetStereringType(int i)
    {

        PlayerData.steeringType = i;


        RCCCarControllerV2 car = instance.playerTransform.GetComponent<RCCCarControllerV2>();

        if (PlayerData.steeringType == 1)
        {
            car.steeringWheelControl = true;
            car.useAccelerometerForSteer = false;
        }

        if (PlayerData.steeringType == 2)
        {
            car.steeringWheelControl = false;
            car.useAccelerometerForSteer = true;
        }

        if (PlayerData.steeringType == 3)
        {
            car.useAccelerometerForSteer = false;
            car.steeringWheelControl = false;
        }

        // A failed save is logged and ignored, so the steering change still applies for this
        // session.
        try
        {
            PlayerData.instance.SaveData();
        }
        catch (System.Exception)
        {
            Debug.Log("SaveException");
        }

    }
    

    /// <summary>
    /// Takes a popup from the pool, shows it at the player's position, then moves it 0.2 units
    /// along the player's own up axis.
    /// </summary>
    public void Popup(string message)
    {
        InGamePopup popup = pull.Pop("Popup").GetComponent<InGamePopup>();
        popup.Show(playerTransform.position, Color.white, message, 0);
        popup.transform.Translate(0, 0.2f, 0, playerTransform);
    }
}
