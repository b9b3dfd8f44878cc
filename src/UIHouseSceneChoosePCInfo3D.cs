using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// A MonoBehaviour with empty Start and Update; none of the panels shown refer to it.
/// </summary>
public class UIHouseSceneChoosePCInfo3D : MonoBehaviour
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
