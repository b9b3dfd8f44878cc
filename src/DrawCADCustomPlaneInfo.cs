/*
 * Pre-fills a plan-info form. Start writes the logged-in user's full name and a current-time
 * string, then calls Init. Init copies the customer name and install address from FCLDesignCrl's
 * config.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class DrawCADCustomPlaneInfo : MonoBehaviour
{
    [Header("用户信息")]
    public InputField inputUserName;
    public InputField inputCustomerName;
    public InputField inputInstallAddress;
    public InputField inputTime;
    public InputField inputRemark;

    private void Start()
    {
        inputUserName.text = ConfigDataManger.Instance.userInfoStatus.info.fullname;
        inputTime.text = CommFun.CommFuns.GetStringForTimeForDAdd_();
        Init();
    }
    public void Init()
    {
        // Only empty fields are filled, and only when the design controller and its config exist
        // and owner is set. Calling Init again therefore never overwrites text the user has typed.
        if (string.IsNullOrEmpty(inputCustomerName.text) && FCLDesignCrl.Instance != null && FCLDesignCrl.Instance.fclConfig != null && FCLDesignCrl.Instance.fclConfig.owner)
        {
            inputCustomerName.text = FCLDesignCrl.Instance.fclConfig.customer_name;
        }
        if (string.IsNullOrEmpty(inputInstallAddress.text) && FCLDesignCrl.Instance != null && FCLDesignCrl.Instance.fclConfig != null && FCLDesignCrl.Instance.fclConfig.owner)
        {
            inputInstallAddress.text = FCLDesignCrl.Instance.fclConfig.address;
        }
    }
}
