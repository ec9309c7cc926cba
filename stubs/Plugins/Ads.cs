// Stand-in of the ad SDK: no ad service here. Interstitials and the cross-promo banner print that
// they are shown; a rewarded ad is always available and completes at once.
using System;
using UnityEngine;

public class MIBEVO_Show
{
    public static MIBEVO_Show Instance { get; } = new MIBEVO_Show();
    public bool show_on_timer;
    public void ShowNow() => Debug.Log("[Ad] interstitial shown");
}

public class GMHZ_Show
{
    public static GMHZ_Show Instance { get; } = new GMHZ_Show();
    public static bool IncentivizedAvailable => true;
    public static event Action IncentivizedComplited;

    public void ShowIncentivized()
    {
        Debug.Log("[Ad] rewarded ad shown");
        IncentivizedComplited?.Invoke();
    }
}

public class CrossPromoBanner : MonoBehaviour
{
    public void Show() => Debug.Log("[Ad] cross-promo banner shown");
}
