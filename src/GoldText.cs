/*
 * Shows the current gold in a Text and refreshes it whenever StaticData raises OnGoldChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldText : MonoBehaviour {

    public Text text;

    void Start()
    {
        StaticData.OnGoldChanged += UpdateGoldTextValue;
        // The event only fires on later changes, so the initial value is written here.
        UpdateGoldTextValue();
    }

    void UpdateGoldTextValue()
    {
        if (text)
        {
            text.text = StaticData.Gold.ToString();
        }
    }

    void OnDestroy()
    {
        // The static event would otherwise keep calling into a destroyed component.
        StaticData.OnGoldChanged -= UpdateGoldTextValue;
    }
}
