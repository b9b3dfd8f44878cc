/*
 * MonoBehaviour offering a static Add entry for a target GameObject.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class CustomLightMng : MonoBehaviour
{
    public static CustomLightMng Add(GameObject target)
    {
        return null;
    }

    public void Init()
    {
    }
}
