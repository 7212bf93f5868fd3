/*
 * Object pool keyed by child name. Each child of this object is a group: its first child is a
 * template, and its remaining children are pooled instances. Pop hands out a free instance,
 * cloning the template when none is free. Return deactivates an instance and marks it free again.
 * Init must run before any other call, because it builds both dictionaries and sets Instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonoPull : MonoBehaviour
{
    public static MonoPull Instance;

    Dictionary<string, List<PullNode>> hash;
    Dictionary<string, GameObject> aux;

    public void Init()
    {
        Instance = this;
        hash = new Dictionary<string, List<PullNode>>();
        aux = new Dictionary<string, GameObject>();

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            hash.Add(t.name, new List<PullNode>());
            aux.Add(t.name, t.GetChild(0).gameObject);


            for (int j = 1; j < t.childCount; j++)
            {
                hash[t.name].Add(new PullNode() { obj = t.GetChild(j).gameObject });
            }
        }
    }

    public GameObject Pop(string key)
    {
        // Reuses the first node not marked active; an unknown key throws KeyNotFoundException.
        var a = hash[key].Find(x => !x.active);
        if (a == null)
            a = Extend(key);
        a.active = true;
        a.obj.SetActive(true);
        return a.obj;
    }

    public void Return(GameObject obj, string key)
    {
        var a = hash[key].Find(x => x.obj == obj);
        a.active = false;
        a.obj.SetActive(false);
    }

    public void Return(GameObject obj)
    {
        var a = hash.First(x => x.Value.Find(y => y.obj == obj) != null).Key;
        Return(obj, a);
    }

    PullNode Extend(string key)
    {
        var obj = Instantiate(aux[key]);
        obj.transform.SetParent(aux[key].transform.parent);
        PullNode res = new PullNode() { obj = obj };
        hash[key].Add(res);

        return res;
    }
    class PullNode
    {
        public GameObject obj;
        public bool active;
    }
}
