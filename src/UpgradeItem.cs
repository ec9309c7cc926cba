using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour
{
    public Slider slider;
    public Text price_label;
    public GameObject button;

    public void SetValue(float percentage, int price)
    {
        // An exact float comparison: the button hides only when the level is exactly 5 of 5.
        if (percentage == 1f)
            button.SetActive(false);
        else
            button.SetActive(true);
        slider.value = percentage;
        price_label.text = price.ToString();
    }
}
