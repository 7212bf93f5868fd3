/*
 * Debug-build tools. TestInfo lists the current mission level and regime. M toggles a
 * mission-number field, and Enter saves the entered level, switches the task controller to it and
 * restarts the game. T toggles the Back object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class TestUI : MonoBehaviour
{
    public GameObject Back;
    public Text TestInfo;
    public InputField Mission;
    public List<string> Lines;
    // Use this for initialization
    public void Start()
    {
        // In other builds none of this runs, so TestInfo keeps its scene state.
        if (Debug.isDebugBuild)
        {
            TestInfo.gameObject.SetActive(true);
            Lines = new List<string>();
            Add("LEVEL: " + PlayerData.missionLevel);
            Add("REGIME: " + PlayerData.GameRegime.ToString());
            Show();
        }
    }

    /// <summary>
    /// Creates the list lazily, so Add works before Start has run.
    /// </summary>
    void Add(string debugString)
    {
        if(Lines == null)
        {
            Lines = new List<string>();
        }
        Lines.Add(debugString);
    }
    void Show()
    {
        if(Lines == null)
        {
            return;
        }
        // Rebuilt from scratch each time, one entry per line, each followed by a newline.
        TestInfo.text = string.Empty;
        foreach (var item in Lines)
        {
            TestInfo.text+= (item) + '\n';
        }
    }

    private void Update()
    {
        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                Mission.gameObject.SetActive(!Mission.gameObject.activeInHierarchy);
                if (Mission.gameObject.activeInHierarchy)
                {
                    Mission.text = string.Empty;
                    Mission.Select();
                }        
            }

            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                if (Mission.gameObject.activeInHierarchy)
                {
                    string str = Mission.text;
                    // Takes the first run of digits, e.g. "level 12b" gives 12; with no digits, or
                    // a number too big for int, TryParse fails and only the field is hidden.
                    Match match = Regex.Match(str, @"[0-9]+");
                    Debug.Log(match.Value);
                    int value = 0;
                    if (Int32.TryParse(match.Value, out value))
                    {
                        PlayerData.missionLevel = value;
                        PlayerData.instance.SaveData();
                        GameManager.instance.taskController.SetMission(value);
                        GameManager.instance.Restart();
                    }
                    Mission.gameObject.SetActive(false);
                   
                }
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                Back.SetActive(!Back.activeInHierarchy);
            }
        }
    }
}
