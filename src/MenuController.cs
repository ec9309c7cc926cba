/*
 * Builds the level select menu. Awake sizes the Levels strip and creates one LvlButton per level
 * in grid blocks of CountInGroup, then OpenLevels unlocks buttons up to the highest level reached.
 * Swipe pages the strip and sets which arrow buttons can be pressed based on its position. Other
 * methods start survival mode, quit on Escape, and provide editor helpers that clear saves or add
 * gold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public Sprite lvl_opened;
    public Sprite lvl_completed;

    public RectTransform Levels;
    public RectTransform Scroll;
    public LvlButton PrefabBtn;
    public GridLayoutGroup PrefabBlock;
    public List<LvlButton> lvl_buttons;
    public Button Forw;
    public Button Prew;
    [Header("CountLevels = StaticData.Maxlevel")]
    public int CountLevels;
    [SerializeField]
    private bool openAllLevels;
    private float Spacing;

    public GameObject MainMenu;
    public GameObject LevelsContainer;
    public Slider ProgressBar;

    private GridLayoutGroup GLG_Block;

#region Promo
    public CrossPromoBanner CrossPromo;
#endregion

    public int CountInGroup = 15;
    void Awake()
    {
        StaticData.Init();
        // The button count always follows StaticData.MaxLevel, overriding the inspector value.
        CountLevels = StaticData.MaxLevel;

        Forw.interactable = true;
        Prew.interactable = false;

        lvl_buttons = new List<LvlButton>();

        GLG_Block = Instantiate(PrefabBlock);
        GLG_Block.transform.SetParent(Levels);
        GLG_Block.transform.localScale = Vector3.one;
        GLG_Block.name = "Block_1";

        Vector2 LVLlen = Levels.sizeDelta; 

        // The flag is set before showing, so the cross-promo banner appears only on the first menu
        // visit.
        if (!StaticData.ShowedCrosPromo)
        {
            StaticData.ShowedCrosPromo = true;
            CrossPromo.Show();
        }

        GridLayoutGroup glg = Levels.GetComponent<GridLayoutGroup>();
        Spacing = glg.spacing.x;
        // Half the spacing goes on each side, so the outer blocks keep half a gap to the edges.
        glg.padding.left = (int)Spacing / 2;
        glg.padding.right = (int)Spacing / 2;
        // Width of one block per group, a partial final group included, so 40 levels in groups of
        // 15 gives width for 3 blocks.
        LVLlen.x = (GLG_Block.cellSize.x * GLG_Block.constraintCount + Spacing) * ((CountLevels + CountInGroup - 1) / CountInGroup);
        Levels.sizeDelta = LVLlen;
        Vector2 pos = Levels.anchoredPosition;
        // Scroll is placed at half the strip width, keeping the strip's own y.
        pos.x = LVLlen.x / 2;
        Scroll.anchoredPosition = pos;
        {
            int k = 1;
            for (int i = 1; i <= CountLevels; i++)
            {
                // Each button goes into the current block and starts closed; OpenLevels opens
                // buttons afterwards.
                LvlButton btn = Instantiate(PrefabBtn);
                btn.transform.SetParent(GLG_Block.transform);
                btn.transform.localScale = Vector3.one;
                btn.Set(i, false);
                // A new block starts after every CountInGroup-th button except the last level. For
                // example, 40 levels give new blocks after 15 and 30, and 45 levels create no
                // empty fourth block.
                if (i % CountInGroup == 0 && i != 0 && i != StaticData.MaxLevel)
                {
                    k++;
                    GLG_Block = Instantiate(PrefabBlock);
                    GLG_Block.transform.SetParent(Levels);
                    GLG_Block.transform.localScale = Vector3.one;
                    GLG_Block.name = "Block_" + k;
                }
                // lvl_buttons[i - 1] holds level i, which is the indexing OpenLevels relies on.
                lvl_buttons.Add(btn);
            }
        }
        OpenLevels();
    }

    public void Swipe(int dir)
    {
        Vector2 ltmp = Levels.anchoredPosition;
        float scw = Levels.GetComponent<GridLayoutGroup>().cellSize.x;
        // The step is the cell width minus half the screen width: a 1200 cell on an 800-wide
        // screen moves the strip 800 per swipe, to the left for dir 1.
        float f = scw - Screen.width/2;
        Debug.Log(f);
        ltmp.x -= dir * f;
        Levels.anchoredPosition = ltmp;

        // Past -40 only Prew works, past 40 only Forw works, and in between both work.
        if (ltmp.x < -40f)
        {
            Forw.interactable = false;
            Prew.interactable = true;
        }
        if (ltmp.x > 40f)
        {
            Forw.interactable = true;
            Prew.interactable = false;
        }
        if (ltmp.x > -40f && ltmp.x < 40f)
        {
            Forw.interactable = true;
            Prew.interactable = true;
        }
    }

    public void OpenLevels()
    {
        int lvl = 0;

        if (openAllLevels)
            lvl = CountLevels;
        else
            lvl = StaticData.HigestLevel;
        // Opens the first lvl buttons, levels 1 to HigestLevel, or every button when openAllLevels
        // is set.
        for (int i = 0; i < lvl; i++)
        {
            lvl_buttons[i].Open = true;
        }
        if (StaticData.MissionLevel != 0) lvl_buttons[StaticData.HigestLevel - 1].Open = true;
    }

    public void LoadSurvive()
    {
        // Mission level 0 selects survival mode in the game scene.
        StaticData.MissionLevel = 0;
        Loading.LoadLevel("Game");
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
    }

    [ContextMenu("Get Gold")]
    void GetGoldCheet()
    {
        // Loads StaticData first, as Awake does, before adding 50000 gold.
        StaticData.Init();
        StaticData.AddGold(50000);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) Quit();
    }
    public void Quit()
    {
        Application.Quit();
    }
}
