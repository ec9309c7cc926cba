/*
 * Binds the attached button to GMHZ_Show's incentivized feature: a click asks GMHZ_Show.Instance
 * to show it, and each IncentivizedComplited event while the object is enabled grants 100 gold.
 * Update keeps the button clickable only while IncentivizedAvailable is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnButton : MonoBehaviour
{
    private Button earnButton;

    void Start()
    {
    }

    private void GiveReward()
    {
        StaticData.AddGold(100);
    }

    void OnEnable()
    {
        earnButton = gameObject.GetComponent<Button>();
        // Clearing the listeners first stops handlers from piling up when the object is enabled
        // repeatedly.
        earnButton.onClick.RemoveAllListeners();
        earnButton.onClick.AddListener(EarnButtonHandler);
        GMHZ_Show.IncentivizedComplited += GiveReward;
    }

    void OnDisable()
    {
        // Unsubscribing here keeps a disabled button from granting gold.
        GMHZ_Show.IncentivizedComplited -= GiveReward;
    }

    public void EarnButtonHandler()
    {
        GMHZ_Show.Instance.ShowIncentivized();

    }

    void Update()
    {
        earnButton.interactable = GMHZ_Show.IncentivizedAvailable;
    }
}
