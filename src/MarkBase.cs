/*
 * Draws a dimension mark for a CAD ruler line. Awake colours the mark's Graphics and sizes its
 * label from the user's ruler config. Init takes one ruler line and writes its rounded length into
 * ValueText. For lead rulers, Init also shows one of the two lead objects and mirrors the lead and
 * the label through negative localScale. Init first hides both lead objects, so a mark with no
 * ruler line, or with a non-lead ruler, shows neither.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class MarkBase : MonoBehaviour
{
    public GameObject objH;
    public GameObject objV;

    public RectTransform rectLead;
    public Text ValueText;
    private RectTransform rectValueText;
    

    public void Awake()
    {
        // Styling runs once on wake from the shared config; calling SetRulerData again restyles
        // the mark.
        SetRulerData(ConfigDataManger.Instance.userConfig.cADRulerData);
    }

    public void SetRulerData(CADRulerData cADRulerData)
    {
        if (ValueText!=null)
        {
            // The font size is twice the configured value. Where Init flips the label it also
            // multiplies the label's scale by 0.5, which halves the size on screen.
            ValueText.fontSize = cADRulerData.fontSize*2;
        }
        // GetComponentsInChildren without the includeInactive flag returns only Graphics on active
        // objects, this one included. Objects that are inactive at this point keep their own
        // colour.
        Graphic[] graphics = gameObject.GetComponentsInChildren<Graphic>();
        foreach (Graphic g in graphics)
        {
            g.color = cADRulerData.GetColor();
        }
    }

    public void Init(DrawCAD.RulerLine drawRect)
    {
        if (objH != null)
        {
            objH.SetActive(false);
        }
        if (objV != null)
        {
            objV.SetActive(false);
        }
        Transform thisTransform = transform;

        rectValueText = ValueText.transform as RectTransform;

        // With no ruler line the mark keeps its old text and both lead objects stay hidden.
        if (drawRect == null)
        {
            return;
        }
        if (drawRect != null)
        {
            // The sign is dropped after rounding, so a value of -12.6 rounds to -13 and displays
            // as "13".
            ValueText.text = Mathf.Abs(Mathf.RoundToInt(drawRect.value)).ToString();
        }

        // Only 引线标尺 rulers with a lead assigned go on to the lead setup. Other draw types stop
        // after the value text.
        if (drawRect.drawType==DrawCAD.DrawType.引线标尺 && rectLead != null)
        {
            // A 向左 or 向右 lead shows objV and a 向上 or 向下 lead shows objH. The other object stays
            // hidden from the reset at the top.
            switch (drawRect.leadType)
            {
                case DrawCAD.LeadType.向左:
                case DrawCAD.LeadType.向右:
                    if (objV != null)
                    {
                        objV.SetActive(true);
                    }
                    break;
                case DrawCAD.LeadType.向上:
                case DrawCAD.LeadType.向下:
                    if (objH != null)
                    {
                        objH.SetActive(true);
                    }
                    break;
                default:
                    break;
            }
            // Each pair of drawLineType and leadType picks a mirror: -1 on x flips horizontally
            // and -1 on y flips vertically. Pairs that are not listed leave both scales as they
            // were. Cases that set only the lead leave the label scale unchanged too.
            switch (drawRect.drawLineType)
            {
                case DrawCAD.DrawLineType.左内:
                    switch (drawRect.leadType)
                    {
                        case DrawCAD.LeadType.向上:
                            rectLead.localScale = new Vector3(1, 1, 1);
                            break;
                        case DrawCAD.LeadType.向下:
                            rectLead.localScale = new Vector3(1, -1, 1);
                            // For example, 左内 with 向下 flips the lead on y and gives the label a
                            // scale of (0.5, -0.5, 0.5).
                            rectValueText.localScale = new Vector3(1, -1, 1) * 0.5f;
                            break;
                        default:
                            break;
                    }
                    break;
                case DrawCAD.DrawLineType.右内:
                    switch (drawRect.leadType)
                    {
                        case DrawCAD.LeadType.向上:
                            rectLead.localScale = new Vector3(1, -1, 1);
                            // Here the lead flips on y but the label flips on x instead.
                            rectValueText.localScale = new Vector3(-1, 1, 1) * 0.5f;
                            break;
                        case DrawCAD.LeadType.向下:
                            rectLead.localScale = new Vector3(1, 1, 1);
                            // The label is flipped on both axes while the lead keeps its normal
                            // scale.
                            rectValueText.localScale = new Vector3(-1, -1, 1) * 0.5f;
                            break;
                        default:
                            break;
                    }
                    break;
                case DrawCAD.DrawLineType.上内:
                    switch (drawRect.leadType)
                    {
                        case DrawCAD.LeadType.向左:
                            rectLead.localScale = new Vector3(1, 1, 1);
                            break;
                        case DrawCAD.LeadType.向右:
                            rectLead.localScale = new Vector3(-1, 1, 1);
                            rectValueText.localScale = new Vector3(-1, 1, 1) * 0.5f;
                            break;
                        default:
                            break;
                    }
                    break;
                case DrawCAD.DrawLineType.下内:
                    switch (drawRect.leadType)
                    {
                        case DrawCAD.LeadType.向左:
                            rectLead.localScale = new Vector3(1, 1, 1);
                            break;
                        case DrawCAD.LeadType.向右:
                            rectLead.localScale = new Vector3(-1, 1, 1);
                            rectValueText.localScale = new Vector3(-1, 1, 1) * 0.5f;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

        }
    }

}
