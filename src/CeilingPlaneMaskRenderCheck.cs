using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a flag and has an empty Update.
/// </summary>
public class CeilingPlaneMaskRenderCheck : MonoBehaviour
{
    bool b_check = true;

    // Update is called once per frame
    void Update()
    {
    }
}
