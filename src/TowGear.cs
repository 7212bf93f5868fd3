/*
 * Lets one button flip the player truck between automatic drive and reverse, with the choice kept
 * in a two-position scrollbar, but only while the current gear is below 2.
 */
using UnityEngine;

using UnityEngine.UI;

public class TowGear : MonoBehaviour
{
    public Scrollbar gearBoxScrollbar;

    public Button gearBoxButton;
    RCCCarControllerV2 rcc;
    // Use this for initialization
    void Start()
    {
        rcc = GameManager.instance.playerTransform.GetComponent<RCCCarControllerV2>();
        // Clears any other listeners, so this toggle is the only click action.
        gearBoxButton.onClick.RemoveAllListeners();
        gearBoxButton.onClick.AddListener(delegate
        {
            if (rcc.currentGear < 2)
            {
                // Rounds first, so a scrollbar dragged to 0.4 counts as 0 and flips to 1.
                gearBoxScrollbar.value = Mathf.RoundToInt(gearBoxScrollbar.value) == 0 ? 1 : 0;
                ChangeGear(gearBoxScrollbar.value);
            }
        });
    }

    void ChangeGear(float val)
    {
        var gear = Mathf.RoundToInt(val);
        if (gear == 0)
        {
            gearBoxScrollbar.value = 0f;
            rcc.changingGear = false;
            rcc.automaticGear = true;
            rcc.reverseGear = false;
        }
        else
        {
            gearBoxScrollbar.value = 1f;
            rcc.changingGear = false;
            rcc.automaticGear = false;
            rcc.currentGear = 1;
            rcc.reverseGear = true;

        }
    }
}
