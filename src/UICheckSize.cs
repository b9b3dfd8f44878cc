/*
 * Sets the same width and height on every listed RectTransform, skipping null entries and doing
 * nothing when no list is assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICheckSize : MonoBehaviour
{
    [SerializeField]
    private List<RectTransform> targets;


    public void Init(float w,float h)
    {
       if(targets==null)
        {
            return;
        }

        for(int i=0;i<targets.Count;i++)
        {
            if (targets[i] == null)
            {
                continue;
            }
            targets[i].sizeDelta = new Vector2(w, h);
        }
    }

}
