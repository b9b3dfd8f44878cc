/*
 * Edits a map from material keys to components. A header row shows the first entry, and an unfold
 * toggle lists one row per entry. Change replaces the value for a known key. With a null or
 * unknown key it gives every key that value: {a:x, b:y} with z becomes {a:z, b:z}. It then
 * refreshes both the header and the rows. Init needs a non-empty map, because First() is read.
 */
using CommFun;
using DG.Tweening;
using BelraDor;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DefaultColorsItem : MonoBehaviour
{
    public DefaultColorsItem1 defaultColorsItem1;
    public Toggle togUnfold;
    public RectTransform recUnfold;
    public RectTransform unfoldItem;
    List<RectTransform> listUnfold = new List<RectTransform>();
    public Dictionary<string, BasicComponent> materDic = new Dictionary<string, BasicComponent>();

    string mateName;

    void Start()
    {
        unfoldItem.gameObject.SetActive(false);
        togUnfold.onValueChanged.AddListener(OpenUnfold);
        // Invoking the listener once makes the unfolded rows match the toggle's starting state.
        togUnfold.onValueChanged.Invoke(togUnfold.isOn);
    }

    void OpenUnfold(bool isOK)
    {
        recUnfold.gameObject.SetActive(isOK);
        ZalreRen.UITools.DestroyList(ref listUnfold);
        if (isOK)
        {
            foreach (var item in materDic)
            {
                var temp = GameObject.Instantiate(unfoldItem, unfoldItem.parent);
                var item1 = temp.GetComponent<DefaultColorsItem1>();
                if (item1 != null)
                {
                    item1.Init(item.Key, item.Value,(str,bc)=> {
                        Change(bc,str);
                    });
                }
                temp.gameObject.SetActive(true);
                listUnfold.Add(temp);
                temp.GetComponent<Button>();
            }
        }
    }

    private void Change(BasicComponent bc,string key=null)
    {
        if (key!=null&&materDic.ContainsKey(key))
        {
            materDic[key] = bc;
        }
        else
        {
            Dictionary<string, BasicComponent> tempMaterDic = new Dictionary<string, BasicComponent>();
            foreach (var item in materDic)
            {
                tempMaterDic.Add(item.Key, bc);
            }
            // A new dictionary is built because a dictionary can't be changed while it is being
            // enumerated.
            materDic = tempMaterDic;
        }
        Init(mateName, materDic);
        //重新刷新
        OpenUnfold(togUnfold.isOn);
    }

    public void Init(string _mateName, Dictionary<string, BasicComponent> _materDic)
    {
        mateName = _mateName;
        materDic = _materDic;
        defaultColorsItem1.Init(_mateName,materDic.First().Value, (str,bc) =>
        {
            Change(bc,str);
        });
    }
}
