// Stand-in for AppAdvisory's rate-us popup: prints a line instead of opening the store dialog.
using UnityEngine;

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static void ShowRateUsMessage()
        {
            Debug.Log("RateUs: please rate us");
        }
    }
}
