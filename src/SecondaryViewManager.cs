/*
 * Builds and shows a second-level menu of toggles, one per catalogue entry, cloned from a template
 * toggle. InitTwoCatalogue renames this object from the first-level index and creates the toggles.
 * Their listeners pass the entry's id to selectSatalogueDele when a toggle turns on. It then
 * switches the first toggle on and sizes and shows the panel through ResizeTransRect. Toggles are
 * kept by zero-based index, with a parallel index-to-id map used to re-attach listeners when no
 * new list is passed.
 */
using Config;
using ZalreRen;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SecondaryViewManager : MonoBehaviour
{


    /// <summary>
    /// Height in UI units given to each toggle row when the panel height is computed.
    /// </summary>
    private const int _CHILD_HEIGHT = 45;

    /// <summary>
    /// 子項物件index
    /// </summary>
    private List<LabelChangeColor> secondaryList;
    /// <summary>
    ///子項物件總數
    /// </summary>
    private int iCountIndex;

    public delegate void SelectSatalogueDele(long id);

    public Toggle togTwoCatalogueTemp;

    /// <summary>
    /// 二級菜單事件
    /// </summary>
    public SelectSatalogueDele selectSatalogueDele;

    // 用于存储每个子菜单对应的 Toggle
    private Dictionary<int, Toggle> catalogueTwoToggleDic = new Dictionary<int, Toggle>();

    // 每个子菜单索引对应的目录 id
    private Dictionary<int, long> catalogueTwoIdDic = new Dictionary<int, long>();

    private void Awake()
    {
        secondaryList = new List<LabelChangeColor>();
        GetCount();
    }

    private void GetCount()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            LabelChangeColor labelChange = transform.GetChild(i).GetComponent<LabelChangeColor>();
            if (labelChange != null && labelChange.enabled)
            {
                secondaryList.Add(labelChange);
            }
        }
    }

    public void ResizeTransRect(bool bDisplayed)
    {
        if (bDisplayed)
        {
            this.gameObject.SetActive(true);

            RectTransform rect = transform.GetComponent<RectTransform>();

            Vector2 oldRectRransform = rect.sizeDelta;

            VerticalLayoutGroup vlg = togTwoCatalogueTemp.transform.parent.GetComponent<VerticalLayoutGroup>();

            // The height is one row per toggle plus the layout group's spacing between rows, and
            // the width is kept. Example: 3 toggles with spacing 5 give 45*3 + 5*2 = 145.
            rect.sizeDelta = new Vector2(oldRectRransform.x, _CHILD_HEIGHT * iCountIndex + vlg.spacing * (iCountIndex - 1));

        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 初始化二级目录页面
    /// </summary>
    /// <param name="strNameIndex">一级菜单索引</param>
    /// <param name="callback">回调</param>
    public void InitTwoCatalogue(string strNameIndex, List<Catalogue> catalogues = null, System.Action<int> callback = null)
    {
        

        int firstMenuIndex = -1;// 第一級菜單索引

        // If the index is not an integer, no toggles change, but the panel is still resized and
        // shown below.
        if (int.TryParse(strNameIndex, out firstMenuIndex))
        {
            StringBuilder PageName = new StringBuilder();
            PageName.AppendFormat("{0}_{1}", firstMenuIndex.ToString(), 1);
            transform.name = PageName.ToString();


            UITools.DestroyDic<Toggle>(ref catalogueTwoToggleDic);

            if (catalogues != null)
            {
                iCountIndex = 0;
                catalogueTwoIdDic.Clear();
                foreach (var catalogue in catalogues)
                {
                    // 創建每個子菜單對應的 Toggle
                    var tog = Instantiate(togTwoCatalogueTemp, togTwoCatalogueTemp.transform.parent).GetComponent<Toggle>();
                    tog.transform.Find("Label").GetComponent<Text>().text = catalogue.GetName();
                    // The dictionary key and the object name share this zero-based index. The else
                    // branch later looks the id up by this index.
                    tog.name = iCountIndex.ToString(); // 設置唯一標識符
                    tog.gameObject.SetActive(true);
                    // The toggle is switched off before its listener is attached, so this
                    // assignment triggers no selection.
                    tog.isOn = false;

                    // 設置點擊事件
                    tog.onValueChanged.AddListener((isOpen) =>
                    {
                        if (isOpen)
                        {
                            if (selectSatalogueDele != null)
                            {
                                selectSatalogueDele(catalogue.id);
                            }
                        }
                    });

                    // 將 Toggle 添加到字典中
                    catalogueTwoToggleDic.Add(iCountIndex, tog);
                    catalogueTwoIdDic[iCountIndex] = catalogue.id;
                    iCountIndex++;
                }
                // The template is hidden after cloning so that only the clones appear in the list.
                togTwoCatalogueTemp.gameObject.SetActive(false);
            }
            else
            {
                // 设置点击事件
                foreach (KeyValuePair<int, Toggle> tog in catalogueTwoToggleDic)
                {
                    tog.Value.isOn = false;
                    tog.Value.onValueChanged.AddListener((isOpen) =>
                    {
                        if (isOpen)
                        {
                            if (selectSatalogueDele != null)
                            {
                                // The id is looked up at click time, so it reflects
                                // catalogueTwoIdDic as last filled.
                                selectSatalogueDele(catalogueTwoIdDic[tog.Key]);
                            }
                        }
                    });
                }
            }

            // Turning the first toggle on fires its listener, so the delegate receives the first
            // entry's id at once. Key 0 exists whenever the loop above filled the map.
            if (catalogueTwoToggleDic.Count > 0)
            {
                // 初始時默認選擇第一個子菜單
                catalogueTwoToggleDic[0].isOn = true;
            }
        }




        ResizeTransRect(true);


    }
}
