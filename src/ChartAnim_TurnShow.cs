/*
 * Shows one object of objs at a time and deactivates the rest, switching every waitTime seconds
 * from the first frame on. waitTime is read once, in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChartAnim_TurnShow : MonoBehaviour
{
    public float waitTime = 3;
    public List<GameObject> objs = new List<GameObject>();
    private int current = 0;

    private void Start()
    {
        InvokeRepeating("Show", 0, waitTime);
    }

    private void Show()
    {
        for (int i = 0; i < objs.Count; i++)
        {
            if (i == current)
            {
                objs[i].SetActive(true);
            }
            else
            {
                objs[i].SetActive(false);
            }
        }

        // The index wraps to 0 after the last object, so three objects show 0, 1, 2, 0 and so on.
        current += 1;
        if (current >= objs.Count)
        {
            current = 0;
        }
    }
}
