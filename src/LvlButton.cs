/*
 * One level-select button. Open shows the lock and hides the label while locked, and Set assigns
 * the level number and adds a click handler that resets the time scale, records the mission level
 * and loads the "Game" scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LvlButton : MonoBehaviour 
{
    public Sprite Closed;
    public Sprite Opened;
    public Text lvlText;
    public Image lockImg;
    public Button btn;
    public int lvl = 1;
    bool open = false;

    public bool Open
    {
        get
        {
            return open;
        }
        // Keeps the lock image, the button's interactability and the level label in step with the
        // open flag.
        set
        {
            open = value;
            lockImg.enabled = !open;
            btn.interactable = open;
            lvlText.enabled = open;
        }
    }
    public void Set(int level, bool opened = false)
    {
        lvl = level;
        Open = opened;

        btn.name = lvl.ToString();
        lvlText.text = lvl.ToString();
        // The lambda reads the lvl field when clicked, not when added.
        btn.onClick.AddListener(()=> 
        {
            // Restores normal time in case a paused popup stopped it.
            Time.timeScale = 1;
            StaticData.MissionLevel = lvl;
            Loading.LoadLevel("Game");
        });
    }
}
