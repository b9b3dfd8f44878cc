/*
 * Keeps a frame name in sync across the offer list. When the name field is edited, every line
 * whose data name matched the previous name and every subtotal whose region name matched it are
 * renamed, and then the new name is remembered.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FrameNamePanelTemplate : MonoBehaviour
{

    public InputField productName;
    public Text label;

    private string lastName;
    // Start is called before the first frame update
    void Start()
    {
        productName.onEndEdit.AddListener(ChanegedName);
    }

    public void ChanegedName(string name)
    {

        OfferPriceView.Instance.content.GetComponentsInChildren<LineTemplateCtrl>().ToList().ForEach((i => {
            if (i.tempData.name == lastName)
            {
                i.tempData.name = name;
                i.productName.text = name;
            }


        }));

        OfferPriceView.Instance.content.GetComponentsInChildren<SubtotalCtrl>().ToList().ForEach((i=> {
            if (i.regionName == lastName) {
                i.regionName = name;
            }
        }));
        // This is updated only after both passes, because both of them compare against the old
        // value.
        lastName = name;

    }

    public void SetFrameName(string framName,string label) { 
        productName.text =framName;
        // Set here directly because assigning the text does not raise onEndEdit, so ChanegedName
        // would otherwise compare against a stale name.
        lastName = framName;
        this.label.text = label;
    }
}
