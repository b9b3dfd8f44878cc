/*
 * Switches among three panels, 2D, 3D and MY: each method deactivates the other two and then
 * activates its own, skipping any reference left unassigned in the inspector.
 */
using UnityEngine;

public class UIHouseSceneBranchShowHile : MonoBehaviour
{
    [SerializeField] GameObject obj_2d;
    [SerializeField] GameObject obj_3d;
    [SerializeField] GameObject obj_my;
    public void OnView2D()
    {
        // Deactivating the other two first leaves at most this panel active after the call.
        if (obj_3d != null)
        {
            obj_3d.SetActive(false);
        }
        if (obj_my != null)
        {
            obj_my.SetActive(false);
        }
        if (obj_2d != null)
        {
            obj_2d.SetActive(true);
        }
    }
    public void OnView3D()
    {
        if (obj_2d != null)
        {
            obj_2d.SetActive(false);
        }
        if (obj_my != null)
        {
            obj_my.SetActive(false);
        }
        if (obj_3d != null)
        {
            obj_3d.SetActive(true);
        }
    }
    public void OnViewMY()
    {
        if (obj_2d != null)
        {
            obj_2d.SetActive(false);
        }
        if (obj_3d != null)
        {
            obj_3d.SetActive(false);
        }
        if (obj_my != null)
        {
            obj_my.SetActive(true);
        }
    }
}
