/*
 * The scene root for a game level. Awake sets the singleton, loads StaticData and initialises the
 * pool, bot spawner, player and tasks in the order they depend on. It then wires kill rewards,
 * task events and win handling. The other methods pause and resume through Time.timeScale, load
 * scenes, and save StaticData when the app pauses or quits.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainConroller : MonoBehaviour
{
    public static MainConroller Instance;

    [Header("Controllers")]
    public PlayerController player;
    public MonoPull pull;
    public BotController spawn_controller;
    public TaskController task_controller;

    [Header("UI")]
    public PopupInfo popup;
    public Text gold;
    public WinScreen win_screen;
    public GameObject lose_screen;
    public TutorialController Tutor;
    public TaskBox taskBox;

    public LevelProgress LvlProgress;
    [Header("AUX")]
    public Transform water;

    public Transform[] Bariers;

    void Awake()
    {
        Instance = this;

        StaticData.Init();

        // The pool must be built before spawn_controller.Init, which reads MonoPull.Instance and
        // starts spawning from it.
        pull.Init();

        spawn_controller.Init();
        spawn_controller.OnDrew += RewardForKill;

        player.Init();

        task_controller.Init();
        task_controller.SetTask(StaticData.MissionLevel);
        task_controller.OnComplete += () =>
        {
            win_screen.Show(1f);
                // Raises the highest unlocked level only when the finished mission was the highest
                // one, so replaying an earlier level unlocks nothing.
                if (StaticData.MissionLevel == StaticData.HigestLevel)
                {
                    StaticData.HigestLevel++;
                }
            // Asks for a rating on odd levels from 3 upwards: 3, 5, 7 and so on.
            AppAdvisory.VSRATE.RateUsManager.ShowRateUs(StaticData.MissionLevel % 2 == 1&&StaticData.MissionLevel>=3);
            StaticData.Save();
        };
        player.gun.OnGunHarpooned += task_controller.OnHarpoonedImplementation;
        player.gun.OnGunDrew += task_controller.OnDrewImplementation;
		taskBox.Init();

        LvlProgress.SetProgress();

        MIBEVO_Show.Instance.show_on_timer = StaticData.MissionLevel == 0;
        OpenBariers();
        // Time.timeScale is global and survives scene loads, so it is reset here in case the level
        // was entered while paused.
        Time.timeScale = 1f;
    }

    public void OpenBariers()
    {
        // The bound is inclusive: OpenBariers 0 disables Bariers[0], and 2 disables three
        // barriers.
        for (int i = 0; i <= StaticData.OpenBariers; i++)
        {
            Bariers[i].gameObject.SetActive(false);
        }
    }
    private void RewardForKill(NPCBehaviour sender)
    {
        // The level is read before GetRewardForDwer so that a level gained from this reward can be
        // detected.
        int prev_level = StaticData.PlayerLevel;

        string ltext = StaticData.GetRewardForDwer(sender.specie);
        if (StaticData.PlayerLevel > prev_level)
        {
            // Mission level 0 is the mode MenuController.LoadSurvive selects.
            if (StaticData.MissionLevel == 0) MIBEVO_Show.Instance.ShowNow();

            popup.Show("Level UP!\n " + ltext, 2f);
        }
        popup.Show(ltext, 2f);

        Sounder.Instance.Play("event");
        gold.text = StaticData.Gold.ToString();
        LvlProgress.SetProgress();
    }
    public void Pause()
    {
        Time.timeScale = 0f;
    }
    public void Play(bool showStick = true)
    {
        Time.timeScale = 1f;
    }
    public void Restart()
    {
        // Each scene change resets the time scale first, so a load started from the pause menu
        // does not begin frozen.
        Play(false);
	   Loading.LoadLevel("Game");
    }

    public void Menu()
    {
        Play(false);
	    Loading.LoadLevel("Menu");
    }

    public void NextLevel()
    {
        Play(false);
        // The new level is saved before loading so it persists across a restart.
        StaticData.MissionLevel++;
        StaticData.Save();
	   Loading.LoadLevel("Game");
    }

    [ContextMenu("LoadHigest")]
    public void LoadLast()
    {
        StaticData.MissionLevel = StaticData.HigestLevel;
		Loading.LoadLevel("Game");
    }

    [ContextMenu("Clear")]
    void Clear()
    {
        PlayerPrefs.DeleteAll();
    }

	void OnApplicationPause(bool pauseStatus)
    {
        StaticData.Save();
    }

    void OnApplicationQuit()
    {
        StaticData.Save();
    }
}
