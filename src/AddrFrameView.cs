/*
 * Address picker with three cascading dropdowns over the address tree from ConfigDataManger.
 * SetCallBack must come first: it fills the lists through InitData and stores the callback that
 * OnClose1 calls with currentAddrStr. Filling one dropdown invokes its change event, whose
 * listener fills the next, so one change refreshes every level below it. The confirm button joins
 * the three captions into a slash-separated string before closing.
 */
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AddrFrameView : UIBase
{
    public Dropdown dropListGuo;
    public Dropdown dropListSheng;
    public Dropdown dropListShi;
    public Dropdown dropListQu;
    public Button closeBtn;
    public Button getAddrBtn;
    /// <summary>
    /// Entries per level; the second and third lists come from the children of the entry picked one
    /// level up.
    /// </summary>
    private System.Collections.Generic.List<AddClass> addShenList = new System.Collections.Generic.List<AddClass>();
    private System.Collections.Generic.List<AddClass> addShiList = new System.Collections.Generic.List<AddClass>();
    private System.Collections.Generic.List<AddClass> addQuList = new System.Collections.Generic.List<AddClass>();
    public AddClass shenData = new AddClass();
    public AddClass shiData = new AddClass();
    public AddClass QuData = new AddClass();
    /// <summary>
    /// Last confirmed address; the close button hands this value on unchanged.
    /// </summary>
    public string currentAddrStr;
    private Action<string> CallBack;
    private string[] defaultData;
    void Start()
    {
        closeBtn.onClick.AddListener(OnClose1);
        getAddrBtn.onClick.AddListener(OutAddr);
    }
    void InitData(string saveAddr)
    {
        UnityEngine.Debug.Log("初始化地址窗口: "+saveAddr);
        dropListSheng.options.Clear();
        dropListShi.options.Clear();
        dropListQu.options.Clear();

        // The dropdowns stay hidden while their options are rebuilt and are shown again at the
        // end.
        dropListSheng.gameObject.SetActive(false);
        dropListShi.gameObject.SetActive(false);
        dropListQu.gameObject.SetActive(false);

        // Listeners go on before InitOneData runs, because it relies on the change event to fill
        // the lower dropdowns.
        dropListSheng.onValueChanged.AddListener(ListenValueChanged);
        dropListShi.onValueChanged.AddListener(ListenValueChanged2);
        
        ConfigDataManger.Instance.InitAddrData();
        addShenList = ConfigDataManger.Instance.adrrList;
        // Only the first segment of a saved string is reused, and only when it contains a slash:
        // "A/B/C" preselects A, while "A" preselects index 0.
        defaultData = saveAddr.Split('/');
        if (defaultData.Length > 1)
        {
            InitOneData(addShenList, defaultData[0]);
        }
        else
        {
            InitOneData(addShenList, "");
        }

        dropListSheng.gameObject.SetActive(true);
        dropListShi.gameObject.SetActive(true);
        dropListQu.gameObject.SetActive(true);
    }
    public void InitOneData(System.Collections.Generic.List<AddClass> data,string defaultName)
    {
        // When several entries share the name, the last one wins; with no match the first entry is
        // selected.
        int defaultIndex = 0;
        for (int i = 0; i < data.Count; i++)
        {
            AddClass elem = data[i];
            if (elem.n.Equals(defaultName))
            {
                defaultIndex = i;
            }
            Dropdown.OptionData eleme1 = new Dropdown.OptionData();
            var text = elem.n;
            eleme1.text = text;
            dropListSheng.options.Add(eleme1);
        }
        dropListSheng.value = defaultIndex;
        dropListSheng.captionText.text = data[defaultIndex].n;
        // The explicit invoke runs the cascade even when the selected index did not change.
        dropListSheng.onValueChanged.Invoke(defaultIndex);
    }

    public void InitTwoData(System.Collections.Generic.List<AddClass> data,string defaultName)
    {
        // Cleared here, unlike the first dropdown, because this runs again on every change above
        // it.
        dropListShi.options.Clear();

        int defaultIndex = 0;
        for (int i = 0; i < data.Count; i++)
        {
            AddClass elem = data[i];
            if (elem.n.Equals(defaultName))
            {
                defaultIndex = i;
            }
            Dropdown.OptionData eleme1 = new Dropdown.OptionData();
            var text = elem.n;
            eleme1.text = text;
            dropListShi.options.Add(eleme1);
        }
        dropListShi.value = defaultIndex;
        dropListShi.captionText.text = data[defaultIndex].n;
        dropListShi.onValueChanged.Invoke(defaultIndex);
    }
    public void InitThreeData(System.Collections.Generic.List<AddClass> data, string defaultName)
    {
        dropListQu.options.Clear();
        int defaultIndex = 0;
        for (int i = 0; i < data.Count; i++)
        {
            AddClass elem = data[i];
            if (elem.n.Equals(defaultName))
            {
                defaultIndex = i;
            }
            Dropdown.OptionData eleme1 = new Dropdown.OptionData();
            var text = elem.n;
            eleme1.text = text;
            dropListQu.options.Add(eleme1);
        }
        dropListQu.value = defaultIndex;
        dropListQu.captionText.text = data[defaultIndex].n;
        dropListQu.onValueChanged.Invoke(defaultIndex);
    }

    public void ListenValueChanged(int index)//改变时
    {
        
        
        // An entry with one child is skipped over, and that child's children fill the next
        // dropdown; with no children the previous list is kept.
        if (addShenList[index].i.Count>1)
        {
            addShiList = addShenList[index].i;
        }else if (addShenList[index].i.Count == 1)
        {
            addShiList = addShenList[index].i[0].i;
        }

        InitTwoData(addShiList, "");
    }
    public void ListenValueChanged2(int index)//改变时
    {
        if (addShiList[index].i.Count > 1)
        {
            addQuList = addShiList[index].i;
        }
        else if (addShiList[index].i.Count == 1)
        {
            addQuList = addShiList[index].i[0].i;
        }
        InitThreeData(addQuList, "");
    }

    public void OnClose1()
    {
        CallBack.Invoke(currentAddrStr);
        UIMgr.Instance.Close("AddrFrameView");
    }

    public void OnOpen1()
    {
        UnityEngine.Debug.Log("调用打开");
        gameObject.SetActive(true);
    }
   public void SetCallBack(string initData ,Action<string> _CallBack)
    {
        InitData(initData);
        CallBack = _CallBack;
    }

    public void OutAddr()
    {
        // Captions A, B and C give "A/B/C", the form InitData splits on '/'.
        currentAddrStr = dropListSheng.captionText.text + "/" +
            dropListShi.captionText.text + "/" +
            dropListQu.captionText.text;
        UnityEngine.Debug.Log("输入的地址为: " + currentAddrStr);
        OnClose1();
    }

   
}
[Serializable]
public class Addr
{
    /// <summary>
    /// c is left out of JSON; n and the nested i list are serialized.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public string c;
    public string n;
    public System.Collections.Generic.List<Addr> i;
}
