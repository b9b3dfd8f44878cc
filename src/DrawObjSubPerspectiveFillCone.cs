using UnityEngine;

/// <summary>
/// Empty placeholder component; it does nothing yet.
/// </summary>
public class DrawObjSubPerspectiveFillCone : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
