/*
 * Keeps a list of GameObjects with no duplicates, and after the camera on this object renders,
 * sends each listed object an OnPostRender message in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CamMonitor : MonoBehaviour
{
    List<GameObject> targetList = new List<GameObject>();

    public void AddTarget(GameObject target)
    {
        // The IndexOf check keeps each target in the list at most once.
        if (targetList.IndexOf(target) == -1)
        {
            targetList.Add(target);
        }
    }

    public void RemoveTarget(GameObject target)
    {
        if (targetList.IndexOf(target) != -1)
        {
            targetList.Remove(target);
        }
    }

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnPostRender()
    {
        int i = 0;
        while (i < targetList.Count)
        {
            targetList[i++].SendMessage("OnPostRender");
        }
    }
}
