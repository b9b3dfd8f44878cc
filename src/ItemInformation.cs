/*
 * Info panel for the browser; it shows the current entry's component name and is shown or hidden
 * by toggling its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInformation : MonoBehaviour
{
    public Text text;
    
    public void Init(BrowseMode bm)
    {
        if (bm != null && bm.basicCom!=null)
        {
            text.text = bm.basicCom.name;
        }    
    }

    public void ShowInfo(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
