/*
 * Indexes this object's children by the first run of digits in their names and looks them up by
 * that key. The index is built lazily, on the first lookup or SetToPoint call. SetToPoint moves
 * the assigned GameObject onto the child whose key equals Point.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class MissionaPoints : MonoBehaviour
{
    public static MissionaPoints _instance = null;

    public static MissionaPoints instance
    {
        get
        {
            // Finds the scene instance on first access and caches it in the public static field.
            if (_instance == null)
            {
                _instance = FindObjectOfType<MissionaPoints>();
            }
            return _instance;
        }
    }

    [ContextMenu("Init")]
    private void Init()
    {
        Points = new Dictionary<string, Transform>();
        points = new List<Transform>();

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            string key = string.Empty;
            // The key is the first digit run, so a child named "Point 12" gets key "12"; a
            // repeated key makes Add throw.
            key = Regex.Match(child.name, @"[0-9]+").Value;
            Points.Add(key, child);
            points.Add(child);
        }
    }

    public Dictionary<string, Transform> Points;
    public List<Transform> points;

    public GameObject GO;

    public string Point = "1";
    [ContextMenu("Set tO point ")]
    public void SetToPoint()
    {
        if (Points == null)
            Init();
        if (GO)
            GO.transform.position = this[Point].position;
    }

    void PrintDict()
    {
        string s = string.Empty;
        foreach (var item in Points)
        {
            s += $"[{item.Key}] = {item.Value} \n";
        }
        Debug.Log(s);
    }

    public Transform this[string Key]
    {
        get
        {
            if (Points == null)
                Init();

            // An unknown key returns null instead of throwing.
            if (Points.ContainsKey(Key))
                return Points[Key];
            else return null;
        }
    }
}
