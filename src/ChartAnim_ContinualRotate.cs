/*
 * Rotates this object by rotV3 degrees every frame, so the speed follows the frame rate: (0,0,1)
 * at 60 fps turns 60 degrees per second.
 */
using DG.Tweening;
using UnityEngine;

public class ChartAnim_ContinualRotate : MonoBehaviour
{
    public Vector3 rotV3 = new Vector3(0, 0, 1);

    private Transform target;

    private void Start()
    {
        target = this.transform;
    }

    void Update()
    {
        if (target == null)
        {
            return;
        }

        target.Rotate(rotV3);
    }
}
