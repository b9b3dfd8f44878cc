using UnityEngine;

/// <summary>
/// Holds no behaviour yet; Start and Update are empty.
/// </summary>
public class UIEditorRightSearchSpellPlate : MonoBehaviour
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
