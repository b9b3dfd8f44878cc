/*
 * A MonoBehaviour whose OnEnable and OnDisable handlers are both empty.
 */
using UnityEngine;

public class GLMngBase : MonoBehaviour
{
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
