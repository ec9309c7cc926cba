/*
 * Shows itself on Start and writes the player's level from StaticData into the level label;
 * calling Show again refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticBox : MonoBehaviour
{
    public Text level;
    public Text health;
    public Text energy;
    public Text hunger;
    public Text water;
    public GameObject[] herd;
    public GameObject[] breed;
    public RectTransform herd_parent;
    public Text message_herd;
    public Text message_breed;
    public float herd_width_base = 100f;


    void Start()
    {
        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        level.text = "Level: " + StaticData.PlayerLevel.ToString();
    }
}
