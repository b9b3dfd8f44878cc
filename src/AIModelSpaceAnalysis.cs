using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it does nothing.
/// </summary>
public class AIModelSpaceAnalysis : MonoBehaviour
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
