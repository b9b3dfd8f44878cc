/*
 * Summary row for one task category, filled by Init: name, counts, a progress bar and a reached or
 * not-reached marker.
 */
using BelraDor;
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;

public class SummaryItem : MonoBehaviour
{

    public TaskCategories taskCategories;

    public Text nameText;
    public Text allAchievementText;
    public Text achievementText;
    public GameObject unfinished;
    public GameObject finished;

    public Scrollbar scrollbar;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void Init(TaskCategories task)
    {
        taskCategories = task;
        Refresh();
    }

    private void Refresh()
    {
        nameText.text = taskCategories.name;
        allAchievementText.text = taskCategories.total_task.ToString();
        achievementText.text = taskCategories.completed_task.ToString();
        // 3 of 4 tasks completed gives a bar size of 0.75; finished shows only when reached is
        // set.
        scrollbar.size = taskCategories.completed_task * 1f / taskCategories.total_task;
        unfinished.gameObject.SetActive(!taskCategories.reached);
        finished.gameObject.SetActive(taskCategories.reached);
    }
}
