/*
 * Builds the task panel from the current task: one progress entry for an experience task,
 * otherwise one entry per species key. It then forwards progress calls to the matching entry and
 * makes that entry fully visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskBox : MonoBehaviour
{
    public TaskCheck TaskPrefab;
    TaskController taskController;
    Dictionary<Species, TaskCheck> takslist;
    TaskCheck TaskExp;
    public void Init()
    {
        taskController = MainConroller.Instance.task_controller;
        if (taskController.Current_task.taskAction == TaskAction.GainExp)
        {
            TaskExp = Instantiate(TaskPrefab);
            TaskExp.Alpha = 1f;
            TaskExp.transform.SetParent(transform);
            TaskExp.transform.localScale = Vector3.one;
            TaskExp.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            TaskExp.SetText(taskController.Current_task.NeedExp, "Expirience");

            // Returning here skips creating the species dictionary, so in experience mode takslist
            // stays unset.
            return;
        }
        takslist = new Dictionary<Species, TaskCheck>();
        var kv = taskController.Current_task.task_keys_values;
        for (int i = 0; i< kv.Count; i++)
        {
            var task = Instantiate(TaskPrefab);
            task.Alpha = 1f;
            task.transform.SetParent(transform);
            task.transform.localScale = Vector3.one;
            task.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            task.SetText(kv[i].value, kv[i].task_key.ToString());
            // Dictionary.Add throws on a repeated key, so each species may appear only once in the
            // task's list.
            takslist.Add(kv[i].task_key, task);
        }
    }

    public void ProgressTaskExp(int expReward)
    {
        if (TaskExp)
        {
            TaskExp.ProgressExp(expReward);
            TaskExp.Alpha = 1f;
        }
    }
    public void ProgressTask(Species species)
    {
        // The second check skips entries whose UI object has been destroyed.
        if (takslist.ContainsKey(species) && takslist[species])
        {
            takslist[species].Alpha = 1f;
            takslist[species].Progress();
        }
    }
}
