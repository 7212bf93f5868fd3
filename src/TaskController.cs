/*
 * Runs the active mission. It picks the story or career task list by regime and copies the
 * selected entry into currentTask. It can place its own sphere trigger at the finish point, and
 * correct_zone tracks whether a Player-tagged collider is inside that trigger. CompleteMission
 * raises MissionCompleted, saves progress when a level condition holds, and shows the win screen
 * with the task reward. Editor context-menu commands fill the task arrays, their descriptions, and
 * the timer's level and time lists from comma-separated text assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]

public class TaskController : MonoBehaviour
{
 
    public WinScreen win_screen;

    public GameObject lose_screen;

    public TextManager textManager;

    public GameObject gameGUI;

    public DamageController damage;

    public bool correct_zone;

    public MissionaPoints MP;

    public Task[] career;

    public Task[] story;

    public Task currentTask;

    /// <summary>
    /// Chosen on each access, so a regime change takes effect at the next SetMission.
    /// </summary>
    private Task[] tasks
    { 
        get
        {
            if(PlayerData.GameRegime == GameRegime.Story)
            {
                return story;
            }

            return career;
        }
    }

    public Action MissionCompleted;

    public Action<ItemType> ItemIncremented;

    public int ID;

    public int CurrentTreesChoped {
        get {
            return currentTreesChoped;
        }
        set {
            currentTreesChoped = value;
        }
    }

    private int currentTreesChoped;

    public int CurrentTreeDelivered {
        get {
            return currentTreeDelivered;
        }
        set {
            currentTreeDelivered = value;
        }
    }

    private int currentTreeDelivered;

    public int CurrentLogInCar {
        get {
            return currentLogInCar;
        }
        set {
            currentLogInCar = value;
        }
    }

    private int currentLogInCar;



    public TextAsset missions;

    public Timer timer;

    public TextAsset Description;

    public void Init()
    {
        SetMission(PlayerData.missionLevel);
    }

    public void SetNewTarget(Transform target)
    {
        transform.position = target.position;
        currentTask.StartPosition = target;
    }

    public void SetMission(int id)
    {
        // Works on a copy, so the radius and positions changed here and in SetNewTarget leave the
        // stored task entry intact; an id outside the list throws.
        currentTask = new Task(tasks[id]);
        ID = id;
        currentTask.radius = 2.5f;
        // A zero radius turns the trigger off and counts the player as already in the zone.
        if (currentTask.radius == 0)
        {
            GetComponent<SphereCollider>().enabled = false;
            correct_zone = true;
        }
        else
        {
            GetComponent<SphereCollider>().enabled = true;

            if (currentTask.StartPosition != null)
            {
                transform.position = currentTask.FinishPosition.position;
            }
            GetComponent<SphereCollider>().radius = currentTask.radius;
            correct_zone = false;
        }

       
        // Descriptions store line breaks as a backslash followed by n, and these become real
        // newlines here; ShowText ignores an empty result.
        textManager.ShowText(currentTask.description.Replace("\\n", "\n"));
    }

    public void AddGold(int reward)
    {
        PlayerData.Gold += reward;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag != "Player")
            return;
        correct_zone = true;
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.tag != "Player")
            return;
        // Any Player-tagged collider leaving clears the flag, even if another Player-tagged
        // collider is still inside.
        correct_zone = false;
    }

    private void OnDrawGizmos()
    {
    }

    public void CompleteMission()
    { 
        // Subscribers such as the timer hear of completion before any save or UI change.
        MissionCompleted();

        // Saves only while playing the highest reached level, and only below 15; e.g. missionLevel
        // 15 with HighestLevel 15 skips the save.
        if (PlayerData.missionLevel == PlayerData.HighestLevel && PlayerData.missionLevel < 15)
        {
            PlayerData.instance.SaveData();
        }
        AudioManager.instance.PlaySound("win");
        GameManager.instance.commonGUI.SetActive(false);

        win_screen.Show(currentTask.reward);
    }

    public void ResetTaskCounters()
    {
        CurrentLogInCar = 0;
        CurrentTreeDelivered = 0;
        CurrentTreesChoped = 0;
    }

    public void IncrementItem(ItemType item, int quantity=1){
        switch (item){
            case ItemType.Default:
                break;
            case ItemType.No:
                break;
        }
    }

    #region MissionParser
    /// <summary>
    /// Both commands read the same missions asset, and each replaces the timer's level and time
    /// lists, so those lists match whichever task list was parsed last.
    /// </summary>
    [ContextMenu("Parse Story Missions")]
    public void ParseStoryMissions()
    {
        ParseMissions(ref story);
    }

    [ContextMenu("Parse Career Missions")]
    public void ParseCareerMissions()
    {
        ParseMissions(ref career);
    }

    private void ParseMissions(ref Task[] ParseTasks)
    {
        if (missions == null)
        {
            return;
        }
        // One task per line, with the fields car type, start point name, finish point name,
        // reward, night, rain, item type and time limit in minutes; a '-' marks a flag as off or
        // means no limit. Enum.Parse and Int32.Parse throw on a bad field, so the text must not
        // end with an empty line.
        string[] tasks = missions.text.Split('\n');
        ParseTasks = new Task[tasks.Length];
        timer.levels = new List<int>();
        timer.time = new List<float>();
        for (int i = 0; i < tasks.Length; i++)
        {
            Task tempTask = new Task();
            string[] tempString = tasks[i].Split(',');
            CarType tempCar = (CarType)Enum.Parse(typeof(CarType), tempString[0]);
            ItemType tempItem = (ItemType)Enum.Parse(typeof(ItemType), tempString[6]);
            int tempReward = Int32.Parse(tempString[3]);
            string tempNight = tempString[4];
            string tempRain = tempString[5];
            string tempStart = tempString[1];
            string tempFinish = tempString[2];
            var start = MP[tempStart];
            var finish = MP[tempFinish];

            tempTask.StartPosition = start;
            tempTask.FinishPosition = finish;
            tempTask.carType = tempCar;
            tempTask.actionRequired = tempItem;
            tempTask.reward = tempReward;
            // A field containing '-' means false; any other text means true.
            tempTask.night = tempNight.Contains("-") ? false : true;
            tempTask.rain = tempRain.Contains("-") ? false : true;
            ParseTasks[i] = tempTask;
            var tim = tempString[7];
            if (!tim.Contains("-"))
            {
                // Levels are stored as the 0-based task index that PlayerData.missionLevel holds.
                timer.levels.Add(i);
                // Invariant culture keeps the dot as the decimal separator whatever the device
                // locale; minutes become seconds, e.g. 2.5 gives 150.
                float temp = float.Parse(tim, System.Globalization.CultureInfo.InvariantCulture);
                timer.time.Add(temp * 60);
            }
        }
    }

    [ContextMenu("Parse Description")]
    void ParseDescription()
    {
        if (Description == null)
        {
            return;
        }

        // Splitting on both CR and LF and dropping empty entries handles either line ending. Each
        // line holds the story description and then the career description for the same index. A
        // comma inside a description cuts it there, and both arrays need at least as many entries
        // as there are lines.
        string[] description = Description.text.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        int taskIterator = 0;
        foreach (var mission in description)
        {
            string[] missionDescription = mission.Split(',');
            story[taskIterator].description = missionDescription[0];
            career[taskIterator].description = missionDescription[1];
            taskIterator++;
        }
    }
    #endregion
}

/// <summary>
/// Serializable, so Unity shows and stores the task arrays in the inspector.
/// </summary>
[Serializable]
public class Task
{
    public Transform StartPosition;

    public Transform FinishPosition;

    public float radius;

    public int reward;

    public string special_name;

    public string description;

    public CarType carType;

    public ItemType actionRequired;

    public bool rain;

    public bool night;

    public ObjectSet setObjectsActiveForTask;

    public ObjectSet setObjectsInactiveForTask;

    public ObjectSet setObjectsInactiveAfterTask;

    public ObjectSet setObjectsActiveAfterTask;

    public Task()
    {

    }

    /// <summary>
    /// Copies field by field; Transforms and ObjectSets stay shared references and are not
    /// duplicated.
    /// </summary>
    public Task(Task original)
    {
        this.StartPosition = original.StartPosition;
        this.FinishPosition = original.FinishPosition;
        this.radius = original.radius;
        this.reward = original.reward;
        this.special_name = original.special_name;
        this.description = original.description;
        this.carType = original.carType;
        this.actionRequired = original.actionRequired;
        this.rain = original.rain;
        this.night = original.night;
        this.setObjectsActiveForTask = original.setObjectsActiveForTask;
        this.setObjectsInactiveForTask = original.setObjectsInactiveForTask;
        this.setObjectsInactiveAfterTask = original.setObjectsInactiveAfterTask;
        this.setObjectsActiveAfterTask = original.setObjectsActiveAfterTask;
    }
}

[Serializable]
public class ObjectSet
{
    public GameObject [] objects;
}
