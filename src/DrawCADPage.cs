/*
 * Hosts the CAD views and the shared originPoint transform they all project through. Init centres
 * that origin on the page and either shows the all-top view alone or initialises the front,
 * front-door, left, right and up views; Start ties three toggles to showing the left, right and up
 * views, and Close destroys the origin.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DrawCAD;
using Data.Plate;
using System.Linq;
using BelraDor;

public class DrawCADPage : MonoBehaviour
{
    public DrawCADView drawCADView;
    [HideInInspector]
    public Transform originPoint;
    public RectTransform rectDrawArea;
    public Transform tranAllTop;
    public DrawCADFront cadFront;

    public DrawCADFrontDoor cadFrontDoor;

    public DrawCADLeft cadLeft;

    public DrawCADRight cadRight;

    public DrawCADUp cadUp;

    public DrawAllTop cadAllTop;

    public Toggle togLeft;

    public Toggle togRight;

    public Toggle togUp;

    // Start is called before the first frame update
    public void Start()
    {
        // Set before listeners exist, so no Show runs here; the explicit calls below then match
        // each view to its toggle.
        togUp.isOn = true;
        togLeft.onValueChanged.AddListener((bool isOK) => {
            cadLeft.Show(isOK);
        });
        togRight.onValueChanged.AddListener((bool isOK) => {
            cadRight.Show(isOK);
        });
        togUp.onValueChanged.AddListener((bool isOK) => {
            cadUp.Show(isOK);
        });
        cadUp.Show(togUp.isOn);
        cadRight.Show(togRight.isOn);
        cadLeft.Show(togLeft.isOn);
    }
    public void Init(FCLPage fclPage)
    {
        // Plate numbering restarts for each page.
        DrawCADView.cPlateID = 1;
        App.Instance.UnloadUnusedAssets();
        // Unity's null check is also true after Close destroyed the origin, so a fresh one is
        // made.
        if (originPoint==null)
        {
            originPoint =new GameObject("Point").transform;
        }
        Debug.Log("初始化CAD");
        // A page name containing -0 selects the single all-top view.
        if (fclPage.name.Contains("-0"))
        {
            rectDrawArea.gameObject.SetActive(false);
            tranAllTop.gameObject.SetActive(true);
            originPoint.transform.eulerAngles = Vector3.zero;
            // Midpoint of the page bounds divided by 1000, undoing the views' 1000 scale; e.g. min
            // (0,0,0) and max (2000,2400,600) give (1, 1.2, 0.3).
            originPoint.position = (fclPage.minPoint.Value + fclPage.maxPoint.Value) / 2000;

            if (cadAllTop != null)
            {
                cadAllTop.Init(fclPage);
            }
        }
        else
        {
            rectDrawArea.gameObject.SetActive(true);
            tranAllTop.gameObject.SetActive(false);
            // The origin takes the first cabinet's rotation, so fclPage.mgcs must not be empty.
            originPoint.transform.eulerAngles = fclPage.mgcs[0].thisTran.eulerAngles;
            originPoint.position = (fclPage.minPoint.Value + fclPage.maxPoint.Value) / 2000;
            // Layout is rebuilt first so sizes are current when views initialise; DrawCADLeft sets
            // its scale from its rect width.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectDrawArea);
            if (cadFront != null)
            {
                cadFront.Init(fclPage);
            }

            if (cadFrontDoor != null)
            {
                cadFrontDoor.Init(fclPage);
            }

            if (cadLeft != null)
            {
                cadLeft.Init(fclPage);
            }

            if (cadRight != null)
            {
                cadRight.Init(fclPage);
            }

            if (cadUp != null)
            {
                cadUp.Init(fclPage);
            }
        }
    }
    /// <summary>
    /// Forwards the same data to all six views, with no null checks as in Init.
    /// </summary>
    public void SetRulerData(CADRulerData _rulerData)
    {
        cadFront.SetRulerData(_rulerData);
        cadFrontDoor.SetRulerData(_rulerData);
        cadLeft.SetRulerData(_rulerData);
        cadRight.SetRulerData(_rulerData);
        cadUp.SetRulerData(_rulerData);
        cadAllTop.SetRulerData(_rulerData);
    }
    public void Close()
    {
        if (originPoint!=null)
        {
            Destroy(originPoint.gameObject);
        }
    }
}
