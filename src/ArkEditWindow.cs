using UnityEngine;

/// <summary>
/// Holds no behaviour; both lifecycle methods are empty.
/// </summary>
public class ArkEditWindow : MonoBehaviour 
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
