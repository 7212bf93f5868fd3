/*
 * Countdown shown for Story-mode levels listed in levels, each paired by index with a duration in
 * time. Start enables the display and subscribes OnTimeRunOut when the current level is listed,
 * then starts a coroutine that subtracts one second per tick. At zero the game ends, unless the
 * task controller has already reported the mission complete; in that case the timer hides itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryTimer : MonoBehaviour
{
    public Text timerText;
    public GameObject timerObj;
    public float residualTime;

    public bool timerActive;

    public List<int> levels;
    public List<float> time;

    public event Action TimeRunOut;
    bool missionComplete;
    private void Start()
    {
        timerText.gameObject.SetActive(false);
        timerObj.SetActive(false);
        timerActive = false;



        var index = -1;
        for (int i = 0; i < levels.Count; i++)
        {
            if (PlayerData.missionLevel == levels[i] && PlayerData.GameRegime == GameRegime.Story)
            {
                index = i;
                timerText.gameObject.SetActive(true);
                timerObj.SetActive(true);
                timerActive = true;
                TimeRunOut += OnTimeRunOut;
            }
        }
        // index holds the last matching entry, so time needs an element at that index.
        if (index != -1)
            StartCountDown(time[index]);
        GameManager.instance.taskController.MissionCompleted += PlayerCompletedMission;
    }

    void PlayerCompletedMission()
    {
        missionComplete = true;
    }
    void OnTimeRunOut()
    {
        if (!missionComplete)
            GameManager.instance.GameOver();
        else gameObject.SetActive(false);
    }
    public void StartCountDown(float seconds)
    {
        residualTime = seconds;

        // Example: 95 seconds shows 01:35; only the Minutes and Seconds parts are shown, so 3700
        // seconds shows 01:40.
        TimeSpan time = TimeSpan.FromSeconds(residualTime);
        timerText.text = string.Format("{0:D2}:{1:D2}",
            time.Minutes,
            time.Seconds);

        StartCoroutine(CountDown());
    }

    private IEnumerator CountDown()
    {
        while (residualTime > 0)
        {
            yield return new WaitForSeconds(1.0f);
            residualTime--;
            UpdateText();
        }
        TimeRunOut();
    }

    void UpdateText()
    {
        if (residualTime < 0)
            residualTime = 0;

        TimeSpan time = TimeSpan.FromSeconds(residualTime);
        timerText.text = string.Format("{0:D2}:{1:D2}",
        time.Minutes,
        time.Seconds);
    }

    public void AddTime(float amountOfTime)
    {
        // Added time extends a running countdown, because CountDown rechecks residualTime after
        // every one-second wait.
        residualTime += amountOfTime;
    }
}
