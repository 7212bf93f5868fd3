// Stand-in for Realistic Car Controller's dashboard button (a bought asset), as the tow button:
// its click toggles the player car's towOn, and turning towing off raises CarDecouple.
using System;
using UnityEngine;
using UnityEngine.UI;

public class RCCUIDashboardButton : MonoBehaviour
{
    public Action CarDecouple;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    public void OnClicked()
    {
        RCCCarControllerV2 car = FindObjectOfType<RCCCarCamera>().playerCar.GetComponent<RCCCarControllerV2>();
        car.towOn = !car.towOn;
        if (!car.towOn && CarDecouple != null)
        {
            CarDecouple();
        }
    }
}
