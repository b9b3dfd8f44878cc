using UnityEngine;
using UnityEngine.UI;
using BelraDor;
using ZalreRen;
using Newtonsoft.Json;
using CommFun;

/// <summary>
/// Field holder for one access-request row; the fields are filled by other code.
/// </summary>
public class AccessibleItemCtl : MonoBehaviour
{
    public Text nameText;
    public Text phoneText;
    public Text identityText;
    public Button btnAgree;
    public Button btnRefuse;
    public Button btnClose;

    /// <summary>
    /// Markers that show a request was already agreed or refused.
    /// </summary>
    public RectTransform rectAlreadyAgree;
    public RectTransform rectAlreadyRefuse;
}
