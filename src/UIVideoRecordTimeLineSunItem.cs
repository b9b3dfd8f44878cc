using UnityEngine;

/// <summary>
/// Currently holds no behaviour; sun markers are drawn by UIVideoRecordTimeLineAniItem.
/// </summary>
public class UIVideoRecordTimeLineSunItem : MonoBehaviour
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
