/*
 * Test buttons. They raise PlayerLevel by one without exp or saving, and add 10000 gold through
 * AddGold, which saves. Other buttons move the object named Player to a Willages child found by
 * scene path, and Win does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestUI : MonoBehaviour
{
    public void GetMaxLevel()
    {
        StaticData.PlayerLevel++;
    }

    public void GetGold()
    {
        StaticData.AddGold(10000);
    }

    public void GoToNorth()
    {
        Transform player = GameObject.Find("Player").transform;
        player.position = GameObject.Find("Willages/North").transform.position;
    }

    public void GoToEast()
    {
        Transform player = GameObject.Find("Player").transform;
        player.position = GameObject.Find("Willages/East").transform.position;
    }

    public void GoToSouth()
    {
        Transform player = GameObject.Find("Player").transform;
        player.position = GameObject.Find("Willages/South").transform.position;
    }

    public void Win()
    {
    }


}
