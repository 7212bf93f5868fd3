/*
 * Keeps the player's progress in static fields of PlayerData, plus the playerCars array of one
 * instance that survives scene loads. Gold is saved to PlayerPrefs and everything else to a binary
 * file under persistentDataPath. On load, a missing "GoldCurrent" key means a first run with
 * defaults; otherwise gold comes from PlayerPrefs and the rest from the file, which is created
 * from the starting fleet if it is absent. Upgrade levels and the highest level are stored twice,
 * once for Story and once for the other regime, and properties choose between them through
 * PlayerData.GameRegime. SaveDataBinder limits what the file may turn into to GameData, PlayerCar,
 * PlayerCar[] and CarType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using UnityEngine;

/// <summary>
/// The snapshot that SaveToBinaryFile writes and LoadBinaryFile reads back field by field. Gold is
/// not part of it, since it lives in PlayerPrefs.
/// </summary>
[Serializable]
public class GameData
{
    public PlayerCar[] cars;
    /// <summary>
    /// Saving always writes 0 here, and loading copies this value into PlayerData.currentCar.
    /// </summary>
    public int currentCar;
    public int playerLevel;
    public int missionLevel;
    public int highestLevelStory;
    public int highestLevelCareer;
    public int steeringType;
    public int tutorialCompleted;
    public int tutorialCompletedLogging;
    public int tutorialCompletedTow;
    public int menuSteeringChoose;
}

[Serializable]
public class PlayerCar
{
    public CarType type;

    public int engineUpgradeStory;
    public int engineUpgradeCareer;
    public int brakeUpgradeStory;
    public int brakeUpgradeCareer;
    public int steerUpgradeStory;
    public int steerUpgradeCareer;
    public int price;
    public bool bought;
    public bool current;
    /// <summary>
    /// All six upgrade levels start at 1 and current starts false. Only the UAZ in Initialize
    /// passes bought as true.
    /// </summary>
    public PlayerCar(CarType type, int price, bool bought = false)
    {
        this.type = type;
        this.price = price;
        this.bought = bought;
        engineUpgradeStory = 1;
        engineUpgradeCareer = 1;
        brakeUpgradeStory = 1;
        brakeUpgradeCareer = 1;
        steerUpgradeStory = 1;
        steerUpgradeCareer = 1;
        current = false;
    }

    /// <summary>
    /// Reads and writes the Story field when GameRegime is Story, and the Career field for any
    /// other regime. For example, setting 3 in Story leaves engineUpgradeCareer at its old value.
    /// </summary>
    public int EngineUpgrade
    {
        set
        {
            if (PlayerData.GameRegime == GameRegime.Story)
                engineUpgradeStory = value;
            else
                engineUpgradeCareer = value;
        }
        get
        {
            if (PlayerData.GameRegime == GameRegime.Story)
                return engineUpgradeStory;
            else
                return engineUpgradeCareer;
        }
    }
    public int BrakeUpgrade
    {
        set
        {
            if (PlayerData.GameRegime == GameRegime.Story)
                brakeUpgradeStory = value;
            else
                brakeUpgradeCareer = value;
        }
        get
        {
            if (PlayerData.GameRegime == GameRegime.Story)
                return brakeUpgradeStory;
            else
                return brakeUpgradeCareer;
        }
    }
    public int SteerUpgrade
    {
        set
        {
            if (PlayerData.GameRegime == GameRegime.Story)
                steerUpgradeStory = value;
            else
                steerUpgradeCareer = value;
        }
        get
        {
            if (PlayerData.GameRegime == GameRegime.Story)
                return steerUpgradeStory;
            else
                return steerUpgradeCareer;
        }
    }    
}

/// <summary>
/// BinaryFormatter asks this binder for each type named in the stream. It matches only the full
/// type name and ignores the assembly name. Any other type throws SerializationException, which
/// ends Deserialize.
/// </summary>
class SaveDataBinder : SerializationBinder
{
    static readonly Type[] allowedTypes = { typeof(GameData), typeof(PlayerCar), typeof(PlayerCar[]), typeof(CarType) };

    public override Type BindToType(string assemblyName, string typeName)
    {
        foreach (Type type in allowedTypes)
        {
            if (type.FullName == typeName)
                return type;
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}

/// <summary>
/// Most state is static and shared by all code. The instance matters only for playerCars and for
/// the load and save methods.
/// </summary>
public class PlayerData : MonoBehaviour
{
    public static PlayerData instance;
    public static int playerLevel;
    public static int missionLevel;
    public static int highestLevelStory;
    public static int highestLevelCareer;
    /// <summary>
    /// Not saved. It chooses which copy HighestLevel and the PlayerCar upgrade properties read and
    /// write.
    /// </summary>
    public static GameRegime GameRegime { get; set; }
    public static int HighestLevel
    {
        set
        {
            if (GameRegime == GameRegime.Story)
                highestLevelStory = value;
            else
                highestLevelCareer = value;
        }
        get
        {
            if (GameRegime == GameRegime.Story)
                return highestLevelStory;
            else
                return highestLevelCareer;
        }
    }
    public static int steeringType;
    public static int tutorialCompleted;
    public static int tutorialCompletedLogging;
    public static int tutorialCompletedTow;
    public static int menuSteeringChoose;
    /// <summary>
    /// The Gold setter raises this on every assignment, even when the value is unchanged. Writes
    /// straight to gold, as in LoadData and LoadDefault, do not raise it.
    /// </summary>
    public static System.Action GoldChanged;
    public static System.Action TutorialComplitedEvent;

    /// <summary>
    /// Appended to persistentDataPath as it stands, so it begins with a separator.
    /// </summary>
    string savePath = "/playerDatav0_1.dat";
    public PlayerCar[] playerCars;
    public static int currentCar;

    private static int gold;
    public static int Gold
    {
        get { return gold; }
        set
        {
            gold = value;
            if (GoldChanged != null)
                GoldChanged();
        }
    }

    /// <summary>
    /// Maps levels 1 to 20 to values rising by 20 from 50, so level n gives 30 + 20n (level 10
    /// gives 230). Any other key has no entry, and indexing with it throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<int, int> EngineUpgrade = new Dictionary<int, int> {
    {1, 50   },
    {2,70    },
    {3,90    },
    {4,110   },
    {5,130   },
    {6,150   },
    {7,170   },
    {8,190   },
    {9,210   },
    {10,230  },
    {11,250  },
    {12,270  },
    {13,290  },
    {14,310  },
    {15,330  },
    {16,350  },
    {17,370  },
    {18,390  },
    {19,410  },
    {20,430  },
};
    /// <summary>
    /// Same keys and values as EngineUpgrade.
    /// </summary>
    public static Dictionary<int, int> BreaksUpgrade = new Dictionary<int, int> {
    {1, 50    },
    {2,70    },
    {3,90    },
    {4,110   },
    {5,130   },
    {6,150   },
    {7,170   },
    {8,190   },
    {9,210   },
    {10,230  },
    {11,250  },
    {12,270  },
    {13,290  },
    {14,310  },
    {15,330  },
    {16,350  },
    {17,370  },
    {18,390  },
    {19,410  },
    {20,430  },
};
    /// <summary>
    /// Same keys and values as EngineUpgrade.
    /// </summary>
    public static Dictionary<int, int> SteerUpgrade = new Dictionary<int, int>(){
    { 1, 50 },
    { 2, 70    },
    { 3, 90    },
    { 4, 110   },
    { 5, 130   },
    { 6, 150   },
    { 7, 170   },
    { 8, 190   },
    { 9, 210   },
    { 10, 230  },
    { 11, 250  },
    { 12, 270  },
    { 13, 290  },
    { 14, 310  },
    { 15, 330  },
    { 16, 350  },
    { 17, 370  },
    { 18, 390  },
    { 19, 410  },
    { 20, 430  }
};


    /// <summary>
    /// The first PlayerData awoken becomes instance, survives scene loads and loads the data. Any
    /// later copy destroys its own object, so the data is loaded once per run.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            LoadData();
        }
        else if (instance != this)
            Destroy(gameObject);
    }

    /// <summary>
    /// The "GoldCurrent" key decides between a first run and a return. SaveData writes that key, so
    /// after any save the file is what gets read.
    /// </summary>
    public void LoadData()
    {
        if (!PlayerPrefs.HasKey("GoldCurrent"))
        {
            LoadDefault();
        }
        else
        {
            gold = PlayerPrefs.GetInt("GoldCurrent");
            LoadBinaryFile();
        }
    }

    /// <summary>
    /// Resets only these fields. missionLevel, steeringType and the logging and tow tutorial flags
    /// keep their current values, and nothing is written to disk here.
    /// </summary>
    void LoadDefault()
    {
        // A debug build starts with 115200 gold, any other build with 1500.
        gold = Debug.isDebugBuild ? 115200 : 1500;
        playerLevel = 1;
        highestLevelStory = 1;
        highestLevelCareer = 1;
        tutorialCompleted = 0;
        menuSteeringChoose = 1;
        Initialize();
    }

    /// <summary>
    /// Only the first call, while the flag is still 0, sets it to 1 and raises the event. Later
    /// calls do nothing, and no call saves.
    /// </summary>
    public void TutorialCompleted()
    {
        if (tutorialCompleted == 0)
        {
            tutorialCompleted = 1;
            if (TutorialComplitedEvent != null)
                TutorialComplitedEvent();
        }
    }
    /// <summary>
    /// The PlayerPrefs key is saved before the file is written.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("GoldCurrent", Gold);
        PlayerPrefs.Save();
        SaveToBinaryFile();
    }

    void OnApplicationQuit()
    {
        SaveData();
    }

    /// <summary>
    /// Saves at once through instance, so PlayerData must already be awake.
    /// </summary>
    public void SetSteeringType(int type)
    {
        steeringType = type;
        instance.SaveData();
    }

    /// <summary>
    /// Shown in the editor's context menu. After PlayerPrefs is cleared, the next LoadData finds no
    /// "GoldCurrent" key and uses defaults, so the file on disk is ignored until a save overwrites
    /// it.
    /// </summary>
    [ContextMenu("Clear")]
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
        LoadDefault();
    }

    void SaveToBinaryFile()
    {
        // File.Create replaces any existing save file.
        using (FileStream fileStream = File.Create(Application.persistentDataPath + savePath))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            GameData data = new GameData
            {
                playerLevel = playerLevel,
                missionLevel = missionLevel,
                highestLevelStory = highestLevelStory,
                highestLevelCareer = highestLevelCareer,
                steeringType = steeringType,
                tutorialCompleted = tutorialCompleted,
                tutorialCompletedLogging = tutorialCompletedLogging,
                tutorialCompletedTow = tutorialCompletedTow,
                menuSteeringChoose = menuSteeringChoose,
                cars = playerCars,
                currentCar = 0
            };
            formatter.Serialize(fileStream, data);
        }
    }
    /// <summary>
    /// The saved array replaces playerCars, so the fleet's length and contents come from the file
    /// and not from Initialize.
    /// </summary>
    void LoadBinaryFile()
    {
        if (File.Exists(Application.persistentDataPath + savePath))
        {
            using (FileStream fileStream = File.Open(Application.persistentDataPath + savePath, FileMode.Open))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder must be set before Deserialize, so every type in the stream is
                // checked.
                formatter.Binder = new SaveDataBinder();
                GameData data = (GameData)formatter.Deserialize(fileStream);
                playerLevel = data.playerLevel;
                missionLevel = data.missionLevel;
                highestLevelStory = data.highestLevelStory;
                highestLevelCareer = data.highestLevelCareer;
                steeringType = data.steeringType;
                tutorialCompleted = data.tutorialCompleted;
                tutorialCompletedLogging = data.tutorialCompletedLogging;
                tutorialCompletedTow = data.tutorialCompletedTow;
                menuSteeringChoose = data.menuSteeringChoose;
                playerCars = data.cars;
                currentCar = data.currentCar;
            }
        }
        else
        {
            // When PlayerPrefs has the key but the file is missing, the starting fleet is written
            // at once. The other static fields keep whatever values they already hold.
            Initialize();
            SaveToBinaryFile();
        }
    }
    /// <summary>
    /// Builds the eight cars in the declared order of the first eight CarType values, so each car's
    /// index equals its enum value, for example Evacuator at 6. Only the UAZ is owned and free, and
    /// no car is marked current.
    /// </summary>
    void Initialize()
    {
        playerCars = new PlayerCar[8];
        playerCars[0] = new PlayerCar(CarType.UAZ, 0, true);
        playerCars[1] = new PlayerCar(CarType.KRAZ_Tilt, 20000);
        playerCars[2] = new PlayerCar(CarType.Kirovets_Timber, 40000);
        playerCars[3] = new PlayerCar(CarType.KAMAZ_FuelTruck, 60000);
        playerCars[4] = new PlayerCar(CarType.KRAZ_Loader, 80000);
        playerCars[5] = new PlayerCar(CarType.MAZ_Timber, 100000);
        playerCars[6] = new PlayerCar(CarType.Evacuator, 110000);
        playerCars[7] = new PlayerCar(CarType.KAMAZ_Trailer, 60000);
    }

    /// <summary>
    /// Gives the first car of that type, or null when the fleet has none. For example, Zil is never
    /// in the Initialize fleet.
    /// </summary>
    public PlayerCar GetCarOfType(CarType type)
    {
        return playerCars.FirstOrDefault(car => car.type == type);
    }
    /// <summary>
    /// Gives the first car with current set, or null. Neither Initialize nor the constructor marks
    /// any car as current.
    /// </summary>
    public PlayerCar GetCurrentCar()
    {
        return playerCars.FirstOrDefault(car => car.current == true);
    }
}
