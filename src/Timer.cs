/*
 * Runs an optional countdown for each level. At Start, if the game is in career regime and the
 * mission level appears in levels, it shows the timer and counts down the matching entry of time,
 * one second at a time. When the count reaches zero TimeRunOut fires, and OnTimeRunOut ends the
 * game unless MissionCompleted was heard first, in which case the timer object is hidden.
 * residualTime is public and is changed from elsewhere, and the running countdown picks up such
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text timerText;

    public GameObject timerObj;

    public float residualTime;

    public bool timerActive;

    public List<int> levels;

    public List<float> time;

    private bool missionComplete;

    public event Action TimeRunOut;


    // Use this for initialization
    void Start()
    {
        timerText.gameObject.SetActive(false);
        timerObj.SetActive(false);
        timerActive = false;
        int tempTimer = -1;
        // If a level appears twice, the last entry's time is used and OnTimeRunOut is subscribed
        // twice.
        for (int i = 0; i < levels.Count; i++)
        {
            if (PlayerData.missionLevel == levels[i] && PlayerData.GameRegime == GameRegime.Career)
            {
                tempTimer = i;
                timerText.gameObject.SetActive(true);
                timerObj.SetActive(true);
                timerActive = true;

                TimeRunOut += OnTimeRunOut;
            }
        }

        if (tempTimer != -1)
        {
            StartCountDown(time[tempTimer]);
        }
        GameManager.instance.taskController.MissionCompleted += PlayerCompletedMission;
    }

    void PlayerCompletedMission()
    {
        missionComplete = true;
    }

    void OnTimeRunOut()
    {
        if (!missionComplete)
        {
            GameManager.instance.GameOver();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void StartCountDown(float seconds)
    {
        residualTime = seconds;
        TimeSpan timeSpan = TimeSpan.FromSeconds(residualTime);
        // Shows only minutes and seconds, e.g. 450 s gives 07:30; any hours are dropped.
        timerText.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        StartCoroutine(CountDown());
    }

    private IEnumerator CountDown()
    {
        // A fractional start overshoots: 2.5 goes to 1.5, then 0.5, then -0.5, which UpdateText
        // clamps to 0 before the loop ends.
        while (residualTime > 0)
        {
            yield return new WaitForSeconds(1);

            residualTime--;
            UpdateText();
        }
        TimeRunOut();
    }

    void UpdateText()
    {
        if (residualTime < 0)
        {
            residualTime = 0;
        }
        TimeSpan timeSpan = TimeSpan.FromSeconds(residualTime);
        timerText.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }

    public void AddTime(float amountOfTime)
    {
        residualTime += amountOfTime;
    }
}
