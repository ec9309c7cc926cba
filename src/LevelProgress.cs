/*
 * Shows the player's level, an "Exp/NeedExp" label and a slider filled to the ratio of the two.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelProgress : MonoBehaviour
{
    public Text Level;
    public Text ExpiriensPoints;
    public Slider progress;

    public void SetProgress()
    {
        Level.text = string.Format("{0} lvl", StaticData.PlayerLevel);
        // The float cast keeps the division fractional when both values are integers, e.g. 30 /
        // 120 gives 0.25 instead of 0.
        float fill = (float)StaticData.Exp / StaticData.NeedExp;
        ExpiriensPoints.text = string.Format("{0}/{1} ", StaticData.Exp, StaticData.NeedExp);
        progress.value = fill;
    }
}
