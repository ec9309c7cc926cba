// Stand-in of the rate-us prompt plug-in (AppAdvisory VSRATE): prints that the prompt is shown.
using UnityEngine;

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static void ShowRateUs(bool show)
        {
            if (show) Debug.Log("[RateUs] prompt shown");
        }
    }
}
