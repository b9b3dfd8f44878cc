using UnityEngine;

/// <summary>
/// Empty placeholder with no behaviour.
/// </summary>
public class NewWallHalfWallRepairStartTopMesh : MonoBehaviour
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
