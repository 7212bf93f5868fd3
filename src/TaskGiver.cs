/*
 * Trigger that offers its task to TaskCanBeStarted subscribers when the player enters. It does so
 * only if the player's current car type matched the task at Start and the giver is not blocked.
 * ResetTask clears the block after a 300-second wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskGiver : MonoBehaviour
{
    public Task task;

    private void Start()
    {
        BlockMission = false;
        if (PlayerData.instance.GetCurrentCar().type != task.carType)
            gameObject.SetActive(false);
    }

    public bool BlockMission { get; set; }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && !BlockMission && TaskCanBeStarted != null)
        {
            TaskCanBeStarted(this);
        }
    }

    public void ResetTask()
    {
        StartCoroutine(SetBlockOff());
    }

    IEnumerator SetBlockOff()
    {
        yield return new WaitForSeconds(300f);
        BlockMission = false;
    }
    public event Action<TaskGiver> TaskCanBeStarted;
}
