/*
 * Makes this object's Button request an incentivized ad from MIBEVO_Show and adds 20 gold, shown
 * in moneyText, when IncentivizedComplited fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnButton : MonoBehaviour {

    public Text rewardText;
    public Text moneyText;

    private Button earnButton;

    void GiveReward()
    {
        PlayerData.Gold += 20;
        moneyText.text = PlayerData.Gold.ToString();
    }

    void OnEnable()
    {
      

        if (earnButton == null)
        {
            earnButton = gameObject.GetComponent<Button>();
        }
        // Clearing the listeners first keeps repeated enables from attaching the click handler
        // more than once.
        earnButton.onClick.RemoveAllListeners();

        earnButton.onClick.AddListener(EarnButtonHandler);
		// The reward is subscribed on enable and removed in OnDisable, so only an active button
		// pays out.
		MIBEVO_Show.IncentivizedComplited += GiveReward;


    }

    void OnDisable()
    {
		MIBEVO_Show.IncentivizedComplited -= GiveReward;
    }


    public void EarnButtonHandler()
    {
		MIBEVO_Show.Instance.ShowIncentivized();

    }

    void Update()
    {
		// Polled every frame so the button is clickable only while an ad is reported available.
		earnButton.interactable = MIBEVO_Show.IncentivizedAvailable;
    }
}
