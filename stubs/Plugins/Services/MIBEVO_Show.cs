// Stand-in for the ad service wrapper (and the Fyber SDK it wraps): no ad network is reached. An
// interstitial prints a line; a rewarded ad prints a line and counts as watched.
using System;
using UnityEngine;

namespace Fyber
{
}

public class MIBEVO_Show : MonoBehaviour
{
    public static MIBEVO_Show Instance;
    public static event Action IncentivizedComplited;

    /// <summary>A rewarded ad is offered while the wrapper is up.</summary>
    public static bool IncentivizedAvailable { get { return Instance != null; } }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void ShowNow()
    {
        Debug.Log("Ad: interstitial shown");
    }

    public void ShowIncentivized()
    {
        Debug.Log("Ad: rewarded video watched");
        if (IncentivizedComplited != null)
        {
            IncentivizedComplited();
        }
    }
}
