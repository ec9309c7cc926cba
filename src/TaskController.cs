/*
 * Holds mission definitions and tracks progress on the active one. SetTask copies a template from
 * tasks, so counting down never alters the list, then checks for completion at once. NPC events
 * arrive through OnHarpoonedImplementation and OnDrewImplementation, and Check lowers the
 * remaining species count or the exp target. Progress or ProgressExp then raises OnComplete when
 * that value reaches zero or below. Init must run before these calls to fetch taskBox and popup,
 * and Parse fills tasks from the Mission CSV.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

[System.Serializable]
public class Task
{
    public string description;
    public TaskAction taskAction;
    public List<TaskKeyValuePair> task_keys_values;
    public int NeedExp;
    /// <summary>
    /// Deep copy: each pair is copied, so decrementing values on the copy leaves the template in
    /// tasks intact.
    /// </summary>
    public Task(Task other)
    {
        description = other.description;
        taskAction = other.taskAction;
        task_keys_values = other.task_keys_values == null ? null : other.task_keys_values.Select(x => new TaskKeyValuePair(x)).ToList();
        NeedExp = other.NeedExp;
    }

    public Task()
    {
        task_keys_values = new List<TaskKeyValuePair>();
        description = string.Empty;
    }

    /// <summary>
    /// Remaining kills summed over all species; Progress treats zero or below as done.
    /// </summary>
    public int TotalReq { get { return task_keys_values.Sum(x => x.value); } }
}

[System.Serializable]
public class TaskKeyValuePair
{
    public Species task_key;
    public int value;

    public TaskKeyValuePair()
    {
        task_key = Species.Small;
        value = 0;
    }

    public TaskKeyValuePair(TaskKeyValuePair other)
    {
        task_key = other.task_key;
        value = other.value;
    }

    public TaskKeyValuePair(Species Tkey, int Tvalue)
    {
        task_key = Tkey;
        value = Tvalue;
    }
}

public class TaskController : MonoBehaviour
{
    public Task current_task;
    public List<Task> tasks;
    bool correct_zone = false;

    public InputField lvlFiled;

    public Task Current_task
    {
        get { return current_task; }
    }

    public TextAsset Mission;
    public event System.Action OnComplete;

    public void CompleteMission()
    {
        if (OnComplete != null)
            OnComplete();
    }

    TaskBox taskBox;
    PopupInfo popup;


    public void Init()
    {
        taskBox = MainConroller.Instance.taskBox;
        popup = MainConroller.Instance.popup;
    }

    /// <summary>
    /// Always puts the NPC into Panic, and only Harpoon tasks count the hit here.
    /// </summary>
    public void OnHarpoonedImplementation(NPCBehaviour obj)
    {
        obj.SetState(NPCBehaviour.States.Panic);
        if (obj.agressive)
        {
            MainConroller.Instance.popup.Show("Whoops...", 2f);
        }
        if (current_task.taskAction == TaskAction.Harpoon)
            Check(obj);
    }

    /// <summary>
    /// Hitting an aggressive NPC shows the lose screen and skips counting. Otherwise every task
    /// other than Harpoon counts here, GainExp included.
    /// </summary>
    public void OnDrewImplementation(NPCBehaviour obj)
    {
        if (obj.agressive)
        {
            MainConroller.Instance.lose_screen.SetActive(true);
            MainConroller.Instance.Pause();
            return;
        }
        if (current_task.taskAction != TaskAction.Harpoon)
            Check(obj);
    }

    private void Check(NPCBehaviour obj)
    {
        if (current_task.taskAction == TaskAction.GainExp)
        {
            // Returns at once if the exp target is already reached, so OnComplete is not raised a
            // second time.
            if (current_task.NeedExp <= 0)
                return;
            // Example: NeedExp 300 and a species worth 200 exp leave 100; a second such hit
            // reaches -100 and raises OnComplete.
            int modifier = StaticData.GetExp(obj.specie);
            taskBox.ProgressTaskExp(modifier);

            current_task.NeedExp -= modifier;
            ProgressExp();
        }
        else
        {
            // Only the first pair for the species counts, and a pair already at zero ignores
            // further kills of that species.
            TaskKeyValuePair task_value = current_task.task_keys_values.FirstOrDefault(x => x.task_key == obj.specie);
            if (task_value != null && task_value.value != 0)
            {
                taskBox.ProgressTask(task_value.task_key);
                task_value.value--;
                Progress();
            }
        }
    }


    /// <summary>
    /// ID must index tasks. A task with no remaining requirement completes on the spot, because
    /// TotalReq or NeedExp is already zero or below.
    /// </summary>
    public void SetTask(int ID)
    {
        current_task = new Task(tasks[ID]);
        if (current_task.taskAction == TaskAction.GainExp)
            ProgressExp();
        else
            Progress();
        popup.Show(current_task.description, 2f);
    }


	void Update ()
    {
	
	}

    void OnTriggerExit(Collider trigger)
    {
        if (trigger.tag == "Player")
            correct_zone = false;
    }

    private void Progress()
    {
        int current = current_task.TotalReq;

        if (current <= 0 && OnComplete != null)
            OnComplete();
    }

    private void ProgressExp()
    {
        int current = current_task.NeedExp;

        if (current <= 0 && OnComplete != null)
            OnComplete();
    }

    /// <summary>
    /// Context-menu action that rebuilds tasks from Mission. The Description, TaskAction and Exp
    /// lists are walked with one index i, so they must have matching lengths. For each task, the
    /// cells returned for its TaskAction cell are read by position j: a non-zero number there
    /// becomes a count for the j-th Species value, and positions beyond the enum's count are
    /// dropped. Exp is read only for GainExp rows.
    /// </summary>
    [ContextMenu("ParseMissions")]
    public void Parse()
    {
        if (Mission == null)
            return;

        CSVTool.CSV CSV = new CSVTool.CSV();
        CSV.Parse(Mission.text);

        List<CSVTool.CSV.Cell> list_description = CSV.GetRowByCell(CSV.FindFirst("Description"), true);
        List<CSVTool.CSV.Cell> list_taskAction = CSV.GetRowByCell(CSV.FindFirst("TaskAction"), true);

        List<CSVTool.CSV.Cell> list_exp = CSV.GetRowByCell(CSV.FindFirst("Exp"), true);

        tasks = new List<Task>();
        for (int i = 0; i < list_description.Count; i++)
        {
            Task task = new Task();
            task.description = list_description[i].Value;
            task.taskAction = list_taskAction[i].GetAsEnum<TaskAction>();
            var line = CSV.GetLineByCell(list_taskAction[i], true);
            if (line.Count > 0)
            {
                for (int j = 0; j < line.Count; ++j)
                {
                    CSVTool.CSV.Cell c = line[j];
                    if (c.AsInt != 0)
                    {
                        System.Array values = System.Enum.GetValues(typeof(Species));
                        if (j < values.Length)
                        task.task_keys_values.Add(new TaskKeyValuePair((Species)values.GetValue(j), c.AsInt));
                    }
                }
            }
            if (list_taskAction[i].GetAsEnum<TaskAction>() == TaskAction.GainExp)
                task.NeedExp = list_exp[i].AsInt; 
            tasks.Add(task);
        }

    }



}
