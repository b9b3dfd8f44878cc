/*
 * Binds a cabinet info form to a DrawCAD.FullFCL record. Start fills the user name and a time
 * string, then registers change listeners that copy most edited fields back into the record held
 * in fullFCL. Init stores the record and fills each field from it. Where a record value is empty,
 * it derives a default from the record's model groups, uses "18mm", or uses the design
 * controller's config. Start must run before Init: setting a field's text raises onValueChanged,
 * so the derived defaults are written back into the record only if the listeners already exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Order ID, customer name, install address, hardware and time have no listeners here, so edits to
/// them never reach fullFCL.
/// </summary>
public class DrawCADInfo : MonoBehaviour
{
    //用户信息
    [Header("用户信息")]
    public InputField inputUserName;
    public InputField inputOrderID;
    public InputField inputCustomerName;
    public InputField inputInstallAddress;
    
    //柜体信息
    [Header("柜体信息")]
    public InputField inputFCLName;
    public InputField inputMaterial;
    public InputField inputColor;
    public InputField inputMainboard;
    public InputField inputBackboard;
    public InputField inputHingedDoorStyle;
    public InputField inputHingedDoorColor;
    public InputField inputSlidingDoorStyle;
    public InputField inputSlidingDoorColor;
    public InputField inputHardware;
    public InputField inputTime;
    public InputField inputRemark;

    /// <summary>
    /// Record being edited; null until Init runs, and every listener checks it so that typing
    /// before Init changes nothing.
    /// </summary>
    private DrawCAD.FullFCL fullFCL;


    // Start is called before the first frame update
    void Start()
    {
        // Always overwrites the user name field from the logged-in user's full name, whatever Init
        // later does.
        inputUserName.text = ConfigDataManger.Instance.userInfoStatus.info.fullname;


        inputTime.text = CommFun.CommFuns.GetStringForTimeForDAdd_();

        // Ten listeners follow the same pattern: when a field's text changes, it is copied into
        // the matching fullFCL member.
        inputFCLName.onValueChanged.AddListener((value) => 
        {
            if (fullFCL != null)
            {
                fullFCL.fullFCLName = value;
            }
        });
        inputMaterial.onValueChanged.AddListener((value) =>
        {
            if (fullFCL != null)
            {
                fullFCL.materialInfo = value;
            }
        });
        inputColor.onValueChanged.AddListener((value) =>
        {
            if (fullFCL != null)
            {
                fullFCL.colorInfo = value;
            }
        });
        inputMainboard.onValueChanged.AddListener((value) =>
        {
            if (fullFCL != null)
            {
                fullFCL.mainBoard = value;
            }
        });
        inputBackboard.onValueChanged.AddListener((value) =>
        {
            if (fullFCL != null)
            {
                fullFCL.backBoard = value;
            }
        });
        inputHingedDoorStyle.onValueChanged.AddListener((value) =>
        {
            if (fullFCL != null)
            {
                fullFCL.hingedDoorStyle = value;
            }
        });
        inputHingedDoorColor.onValueChanged.AddListener((value) =>
        {
            if (fullFCL != null)
            {
                fullFCL.hingedDoorColor = value;
            }
        });
        inputSlidingDoorStyle.onValueChanged.AddListener((value) =>
        {
            if (fullFCL != null)
            {
                fullFCL.slidingDoorStyle = value;
            }
        });
        inputSlidingDoorColor.onValueChanged.AddListener((value) =>
        {
            if (fullFCL != null)
            {
                fullFCL.slidingDoorColor = value;
            }
        });
        inputRemark.onValueChanged.AddListener((value) =>
        {
            if (fullFCL != null)
            {
                fullFCL.remark = value;
            }
        });
    }
    /// <summary>
    /// Field values are chosen in order of preference: a non-empty value stored on the record, then
    /// a value derived from the record's model groups or from config, then a fixed literal.
    /// </summary>
    public void Init(DrawCAD.FullFCL _fullFCL)
    {
        // Assigned before the early return, so the listeners write into this record even when the
        // form is left unfilled.
        fullFCL = _fullFCL;
        // With no model groups there is nothing to derive defaults from, so every field keeps its
        // current text.
        if(_fullFCL.mgcs == null || _fullFCL.mgcs.Count < 1)
        {
            return;
        }

        // The name falls back to the config name only when the config has an owner; otherwise the
        // field keeps whatever it showed before.
        if (!string.IsNullOrEmpty(fullFCL.fullFCLName))
        {
            inputFCLName.text = fullFCL.fullFCLName;
        }
        else if (FCLDesignCrl.Instance != null && FCLDesignCrl.Instance.fclConfig != null && FCLDesignCrl.Instance.fclConfig.owner)
        {
            inputFCLName.text = FCLDesignCrl.Instance.fclConfig.name;
        }
        // Customer name and address are filled only while their fields are empty, so text the user
        // already typed survives repeated Init calls.
        if (string.IsNullOrEmpty(inputCustomerName.text) && FCLDesignCrl.Instance != null && FCLDesignCrl.Instance.fclConfig != null && FCLDesignCrl.Instance.fclConfig.owner)
        {
            inputCustomerName.text = FCLDesignCrl.Instance.fclConfig.customer_name;
        }
        if (string.IsNullOrEmpty(inputInstallAddress.text) && FCLDesignCrl.Instance != null && FCLDesignCrl.Instance.fclConfig != null && FCLDesignCrl.Instance.fclConfig.owner)
        {
            inputInstallAddress.text = FCLDesignCrl.Instance.fclConfig.address;
        }
        // Material has no derived default; an empty record value leaves the field unchanged.
        if (!string.IsNullOrEmpty(fullFCL.materialInfo))
        {
            inputMaterial.text = fullFCL.materialInfo;
        }
        if (!string.IsNullOrEmpty(fullFCL.colorInfo))
        {
            inputColor.text = fullFCL.colorInfo;
        }
        else
        {
            // Colours of all top-level model groups are joined with commas. The groups are copied
            // into a List first because the helper takes that type.
            List<ModelGroupCtl> _mgcs = new List<ModelGroupCtl>();
            _mgcs.AddRange(fullFCL.mgcs);
            inputColor.text = ConfigDataManger.Instance.GetStringForListID(FCLComm.GetColorInfoForMGC(_mgcs), ",");
        }
        if (!string.IsNullOrEmpty(fullFCL.mainBoard))
        {
            inputMainboard.text = fullFCL.mainBoard;
        }
        else
        {
            // If the record's mainBoard is empty, the field shows "18mm". The listener then sets
            // fullFCL.mainBoard to "18mm", so the record ends up holding the default.
            inputMainboard.text = "18mm";
        }
        if (!string.IsNullOrEmpty(fullFCL.backBoard))
        {
            inputBackboard.text = fullFCL.backBoard;
        }
        else
        {
            inputBackboard.text = "18mm";
        }
        if (!string.IsNullOrEmpty(fullFCL.hingedDoorStyle))
        {
            inputHingedDoorStyle.text = fullFCL.hingedDoorStyle;
        }
        else
        {
            // Collects the child groups of type 平开门 or 抽面 under each top-level group. Their
            // component info, joined with commas, becomes the hinged door style.
            List<ModelGroupCtl> _mgcs = new List<ModelGroupCtl>();
            List<ModelClass.ComponentType> _componentTypes = new List<ModelClass.ComponentType>();
            _componentTypes.Add(ModelClass.ComponentType.平开门);
            _componentTypes.Add(ModelClass.ComponentType.抽面);
            foreach (var item in fullFCL.mgcs)
            {
                List<ModelGroupCtl> tempmgcs = item.GetMGCsForChildOnType(_componentTypes);
                if (tempmgcs.Count > 0)
                {
                    _mgcs.AddRange(tempmgcs);
                }
            }
            // If no groups match, _mgcs is empty and the field gets whatever the helpers return
            // for an empty list.
            inputHingedDoorStyle.text = ConfigDataManger.Instance.GetStringForListID(FCLComm.GetComponentsInfoForMGC(_mgcs), ",");
        }
        if (!string.IsNullOrEmpty(fullFCL.hingedDoorColor))
        {
            inputHingedDoorColor.text = fullFCL.hingedDoorColor;
        }
        else
        {
            // Uses the same 平开门 and 抽面 selection as the style, but reads colours instead of
            // component info.
            List<ModelGroupCtl> _mgcs = new List<ModelGroupCtl>();
            List<ModelClass.ComponentType> _componentTypes = new List<ModelClass.ComponentType>();
            _componentTypes.Add(ModelClass.ComponentType.平开门);
            _componentTypes.Add(ModelClass.ComponentType.抽面);
            foreach (var item in fullFCL.mgcs)
            {
                List<ModelGroupCtl> tempmgcs = item.GetMGCsForChildOnType(_componentTypes);
                if (tempmgcs.Count > 0)
                {
                    _mgcs.AddRange(tempmgcs);
                }
            }
            inputHingedDoorColor.text = ConfigDataManger.Instance.GetStringForListID(FCLComm.GetColorInfoForMGC(_mgcs), ",");
        }
        if (!string.IsNullOrEmpty(fullFCL.slidingDoorStyle))
        {
            inputSlidingDoorStyle.text = fullFCL.slidingDoorStyle;
        }
        else
        {
            // Sliding door style uses children of type 移门 or 移门框.
            List<ModelGroupCtl> _mgcs = new List<ModelGroupCtl>();
            List<ModelClass.ComponentType> _componentTypes = new List<ModelClass.ComponentType>();
            _componentTypes.Add(ModelClass.ComponentType.移门);
            _componentTypes.Add(ModelClass.ComponentType.移门框);
            foreach (var item in fullFCL.mgcs)
            {
                List<ModelGroupCtl> tempmgcs = item.GetMGCsForChildOnType(_componentTypes);
                if (tempmgcs.Count > 0)
                {
                    _mgcs.AddRange(tempmgcs);
                }
            }
            inputSlidingDoorStyle.text = ConfigDataManger.Instance.GetStringForListID(FCLComm.GetComponentsInfoForMGC(_mgcs), ",");
        }
        if (!string.IsNullOrEmpty(fullFCL.slidingDoorColor))
        {
            inputSlidingDoorColor.text = fullFCL.slidingDoorColor;
        }
        else
        {
            List<ModelGroupCtl> _mgcs = new List<ModelGroupCtl>();
            List<ModelClass.ComponentType> _componentTypes = new List<ModelClass.ComponentType>();
            _componentTypes.Add(ModelClass.ComponentType.移门);
            _componentTypes.Add(ModelClass.ComponentType.移门框);
            // The colour lookup also includes 芯板 children, unlike the sliding door style lookup
            // above, so panel colours appear in the sliding door colour list.
            _componentTypes.Add(ModelClass.ComponentType.芯板);
            foreach (var item in fullFCL.mgcs)
            {
                List<ModelGroupCtl> tempmgcs = item.GetMGCsForChildOnType(_componentTypes);
                if (tempmgcs.Count > 0)
                {
                    _mgcs.AddRange(tempmgcs);
                }
            }
            inputSlidingDoorColor.text = ConfigDataManger.Instance.GetStringForListID(FCLComm.GetColorInfoForMGC(_mgcs), ",");
        }
        // Remark has no default; an empty record value leaves any existing text in place.
        if (!string.IsNullOrEmpty(fullFCL.remark))
        {
            inputRemark.text = fullFCL.remark;
        }
    }
}
