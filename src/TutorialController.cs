/*
 * Runs a paused, step-by-step tutorial overlay. Show builds the steps, pauses the game and shows
 * step 0. Each OnClick closes the current step and advances, showing the next step or, after the
 * last, marking TutorialCompleted, saving and resuming play. A step may point at a UI element: the
 * element is moved into this object's hierarchy, and its Button advances the tutorial while the
 * full-screen clicker is disabled. ClosePreviousStep puts the element back and records the frame
 * so that Update does not advance twice.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class TutorialController : MonoBehaviour
{

    public Text message;
    public RectTransform arrow;
    /// <summary>
    /// Each entry packs an anchored arrow position in x and y and its z rotation in z. Steps read
    /// indices up to 15, so at least 16 entries are needed.
    /// </summary>
    [HeaderAttribute("pos: x, pos: y, rt: z")]
    public Vector3[] arrow_values;

    public RectTransform whale_menu;
    public RectTransform upgrages;

    public RectTransform window;
    string[] messages =
    {
        "Welcome to the Shark Clan , now you are officially a Shark. Enjoy!",
        "It’s easy to control your Shark. Use the left joystick to move it left/right or forward/backward.",
        "Use attack button to attack enemies. ",
        "Use jump button to jump",
        "Use speed button to run faster. This will speed up your Shark for a moment.",
        "You have health indicator, energy and hunger. Your Shark needs to eat, if your hunger indicator is getting low your health will start to decrease. ",
        "Health indicator is very important, if it’s getting low your Shark feels bad, and will die if indicator will get to zero. ",
        "Energy indicator is indicates how strong your Shark now. If it gets low your Shark will be weak and slow. Rest to refill it.",
        "Mind the thirst indicator. You need to find water and drink to refill it. ",
        "For completing missions you will get gold. You can spend gold to upgrade your Shark.",
        "Hit the Shark icon to access main menu",
        "Here you can check all of your parameters and your current mission.",
        "You can also check your babies and companions here.",
        "To make companions you must reach 5th level. To make babies you must reach 10th level.",
        "In order to make companion or baby you need to find another Shark and hit appropriate button.",
        "Here you can also upgrade your Shark. Earn gold and spend it for upgrades wisely.",
        "Good luck!"
    };

    public Button clicker;
    private List<TutorialStep> steps;
    int step = 0;
    public RectTransform popup;

    /// <summary>
    /// Steps read only entries 0 and 1.
    /// </summary>
    public Vector2[] popup_positions;

    float arrow_z_rotation = 0f;

    public GameObject[] icons;

    /// <summary>
    /// Original parent and sibling index of the element lifted by the current step, restored in
    /// ClosePreviousStep.
    /// </summary>
    Transform previous_parent;
    int previous_sibling_index;
    /// <summary>
    /// Frame in which a highlighted button advanced the step; Update compares it with
    /// Time.frameCount.
    /// </summary>
    int button_frame = -1;

    private void InitSteps()
    {
        steps = new List<TutorialStep>();

        steps.Add(new TutorialStep()
        {
            message = messages[0],
            show_arrow = false
        });

        steps.Add(new TutorialStep()
        {
            show_stick = true,
            message = messages[1],
            arrow_value = arrow_values[1],
            popup_position = popup_positions[0],
        });

        steps.Add(new TutorialStep()
        {
            message = messages[2],
            arrow_value = arrow_values[2],
            popup_position = popup_positions[0]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[3],
            arrow_value = arrow_values[3],
            popup_position = popup_positions[0]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[4],
            arrow_value = arrow_values[4],
            popup_position = popup_positions[0]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[5],
            arrow_value = arrow_values[5],
            popup_position = popup_positions[0]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[6],
            arrow_value = arrow_values[6],
            popup_position = popup_positions[0]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[7],
            arrow_value = arrow_values[7],
            popup_position = popup_positions[0]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[8],
            arrow_value = arrow_values[8],
            popup_position = popup_positions[0]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[9],
            arrow_value = arrow_values[9],
            popup_position = popup_positions[1]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[10],
            arrow_value = arrow_values[10],
            refered_object = whale_menu,
            popup_position = popup_positions[1]
        });

        // No popup_position is given, so the popup goes to anchored position (0, 0).
        steps.Add(new TutorialStep()
        {
            message = messages[11],
            arrow_value = arrow_values[11]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[12],
            arrow_value = arrow_values[12],
            popup_position = popup_positions[1]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[13],
            show_arrow = false,
            popup_position = popup_positions[1]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[14],
            show_arrow = false,
            popup_position = popup_positions[1]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[15],
            arrow_value = arrow_values[15],
            refered_object = upgrages,
            popup_position = popup_positions[1]
        });

        steps.Add(new TutorialStep()
        {
            message = messages[16],
            show_arrow = false,
            popup_position = popup_positions[1],
            show_stick = true,
        });
    }

    public void Show()
    {
        InitSteps();
        gameObject.SetActive(true);
        MainConroller.Instance.Pause();
        ShowStep();
    }

    public void OnClick()
    {
        // Must run before step++, because it reads steps[step] to undo the step being left.
        ClosePreviousStep();

        step++;
        if (step == steps.Count)
        {
            StaticData.TutorialCompleted = true;
            StaticData.Save();
            gameObject.SetActive(false);
            window.gameObject.SetActive(false);
            MainConroller.Instance.Play(true);
        }
        else
            ShowStep();



    }

    void Update()
    {
        // Screen clicks are ignored while a step needs its highlighted button to be pressed
        // instead.
        // A release that pressed the step's highlighted button has already advanced it.
        if (Input.GetMouseButtonUp(0) && clicker.enabled && button_frame != Time.frameCount)
            OnClick();
    }

    private void ShowStep()
    {
        TutorialStep t_step = steps[step];
        message.text = t_step.message;
        arrow.gameObject.SetActive(t_step.show_arrow);
        if (t_step.show_arrow)
        {
            arrow.anchoredPosition = t_step.ArrowPosition;
            arrow.eulerAngles = t_step.ArrowRotation;
        }
     
        popup.anchoredPosition = t_step.popup_position;

        if (t_step.icons_parent != null)
            t_step.icons_parent.SetActive(true);

        // Routes the element's Button to OnClick and disables the clicker, so only that button
        // advances this step.
        if (t_step.refered_object != null)
        {
            previous_parent = t_step.refered_object.parent;
            previous_sibling_index = t_step.refered_object.GetSiblingIndex();
            // SetParent keeps the world position by default, so the element stays where it was on
            // screen.
            t_step.refered_object.SetParent(this.transform);
            Button b = t_step.refered_object.GetComponent<Button>();
            b.onClick.AddListener(OnClick);
            clicker.enabled = false;
        }
    }

    private void ClosePreviousStep()
    {
        TutorialStep t_step = steps[step];

        if (t_step.icons_parent != null)
            t_step.icons_parent.SetActive(false);

        if (t_step.refered_object != null)
        {
            t_step.refered_object.SetParent(previous_parent);
            // Restoring the sibling index puts the element back in its place and draw order among
            // its original siblings.
            t_step.refered_object.SetSiblingIndex(previous_sibling_index);
            Button b = t_step.refered_object.GetComponent<Button>();
            b.onClick.RemoveListener(OnClick);
            clicker.enabled = true;
            button_frame = Time.frameCount;
        }
    }

    /// <summary>
    /// Data for one step. show_arrow defaults to true, so steps without an arrow must turn it off.
    /// </summary>
    class TutorialStep
    {
        public RectTransform refered_object;
        public GameObject icons_parent;
        public bool show_stick;
        
        public Vector2 popup_position;

        public string message = string.Empty;
        public Vector3 arrow_value = new Vector3();

        public bool show_arrow = true;


        /// <summary>
        /// The z of arrow_value is split off as a rotation about the z axis.
        /// </summary>
        public Vector2 ArrowPosition { get { return new Vector2(arrow_value.x, arrow_value.y); } }
        public Vector3 ArrowRotation { get { return new Vector3(0f, 0f, arrow_value.z); } }
    }
}
