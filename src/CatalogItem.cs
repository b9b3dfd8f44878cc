using Config;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 目录页签: a catalogue toggle that shows the catalogue's name on its labels.
/// </summary>
public class CatalogItem : MonoBehaviour
{
    public Catalogue currCata;

    /// <summary>
    /// The labels of the off and on states; each shows the name.
    /// </summary>
    public List<Text> listNames;

    private Toggle _togOnClick;
    public Toggle togOnClick
    {
        get
        {
            if (_togOnClick == null)
            {
                _togOnClick = this.GetComponent<Toggle>();
            }
            return _togOnClick;
        }
    }

    public void Init(Catalogue catalogue)
    {
        currCata = catalogue;
        SetName(catalogue.GetName());
    }

    public void Init(string strName)
    {
        currCata = null;
        SetName(strName);
    }

    private void SetName(string strName)
    {
        if (this.listNames == null || this.listNames.Count == 0)
        {
            // Without labels set in the scene, the names sit where ComponentListView writes them.
            this.listNames = new List<Text>();
            foreach (var path in new string[] { "False/Value", "True/Value" })
            {
                Transform t = this.transform.Find(path);
                Text text = t != null ? t.GetComponent<Text>() : null;
                if (text != null)
                    this.listNames.Add(text);
            }
        }
        foreach (var name in listNames)
        {
            name.text = strName;
        }
    }

    /// <summary>
    /// Called with the catalogue and the toggle's new state whenever the toggle changes.
    /// </summary>
    public System.Action<Catalogue, bool> OnClick;

    private void Start()
    {
        togOnClick.onValueChanged.AddListener((isOn) => OnClick?.Invoke(currCata, isOn));
    }
}
