/*
 * Keeps one child object per mission level and, on Awake, shows only the current level's object
 * when the player's game mode equals Regime. Editor commands build the array.
 * InstatuateSetActiveObj replaces all children with numbered placeholders. InitSetActiveObj sorts
 * the children by the number in their names and fills the array in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetObjActiveOnLevel : MonoBehaviour
{
    public GameRegime Regime;
    public GameObject[] setActiveObj;
    public GameObject FinishPrefab;
    public TaskController TaskCTRL;
    private void Awake()
    {
        Init();
    }
    public void Init()
    {
        // Every entry is hidden first, so in a non-matching mode none remain visible.
        foreach (var item in setActiveObj)
        {
            if (item)
                item.SetActive(false);
        }

        if (PlayerData.GameRegime != Regime) return;
        // missionLevel indexes the array directly, so level 3 shows element 3; the level must be
        // below the array length.
        if (setActiveObj.Length > 0 && setActiveObj[PlayerData.missionLevel] != null)
            setActiveObj[PlayerData.missionLevel].SetActive(true);
    }

    [ContextMenu("DestroyOldMission")]
    void DestroyOldMission()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }

    [ContextMenu("InitSetActiveObj")]
    public void InitSetActiveObj()
    {
        Sort();
        setActiveObj = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            setActiveObj[i] = transform.GetChild(i).gameObject;
        }
    }

    [ContextMenu("InstatuateSetActiveObj")]
    public void InstatuateSetActiveObj()
    {
        DestroyOldMission();
        int size = 15;
        setActiveObj = new GameObject[size];
        for (int i = 0; i < size; i++)
        {
            var obj = new GameObject();
            // Placeholder names carry the level index that Sort and InitSetActiveObj later rely on.
            obj.name = string.Format(" ({0})", i);
            obj.transform.SetParent(transform);
            setActiveObj[i] = obj;
        }
    }

    void DestroyObjByName(GameObject go, params string[] Names)
    {
        foreach (var name in Names)
        {
            Transform t = go.transform.Find(name);
            if (t)
                DestroyImmediate(t.gameObject);
        }
    }

    [ContextMenu("Sort")]
    public void Sort()
    {
        Dictionary<int, Transform> dic = new Dictionary<int, Transform>();

        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            string s = System.Text.RegularExpressions.Regex.Match(child.name, @"[0-9]+").Value;
            // Every child name needs a digit run; a repeated number makes Add throw.
            int index = int.Parse(s);

            dic.Add(index, child);
        }

        // Moving children to the front from the highest index down leaves index 0 first. With 3
        // children, 2 moves first, then 1, then 0. Indices must run from 0 to childCount - 1
        // without gaps.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            dic[i].SetAsFirstSibling();
        }
    }
}
