/*
 * Edits or displays one model blendent. It has a dropdown that relates it to another model
 * blendent in the same data, a row of material toggles, and a row of texture buttons for the
 * chosen material. Init stores the data and modifiers, looks up the material blendent named by the
 * first modifier's material, fills the dropdown, and builds the material toggles. Choosing a
 * material applies it to the modifiers and rebuilds the texture row. The first texture is then
 * applied through an asynchronous load. Each applied material or texture is reported through
 * OnChange. The code reads mams[0] throughout, so the list needs at least one entry before Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class BlendentItem : MonoBehaviour
{
    public Text textBlendentName;
    public Dropdown dropdownRelevance;
    public MaterialBlendentItem materialItem;
    /// <summary>
    /// Clones of materialItem. They are destroyed and rebuilt by InitMaterials.
    /// </summary>
    public List<MaterialBlendentItem> materialComItems;
    public TextureBlendentItem textureItem;
    public List<TextureBlendentItem> textureComItems;
    public ModelClass.BlendentData currBlendentData;
    public ModelClass.ModelBlendent currModelBlendent;
    public ModelClass.MaterialBlendent currMaterialBlendent;
    public ScrollRect scrollRect;

    List<ModelAttrModifier> mams = new List<ModelAttrModifier>();

    /// <summary>
    /// Placeholder first dropdown option. Choosing it sets relevanceName to null instead of storing
    /// the text.
    /// </summary>
    string nullValue = "无";
    public bool isEdit;
    public Action<ModelClass.ModelBlendent, string, BasicComponent> OnChange;

    void Awake()
    {
        materialItem.gameObject.SetActive(false);
        textureItem.gameObject.SetActive(false);

        // Registered once in Awake, so repeated Init calls do not stack listeners.
        dropdownRelevance.onValueChanged.AddListener(ChangeRelevance);
    }

    /// <summary>
    /// Adds the first modifier's current material and texture to the blendent data when they are
    /// missing. Each one goes at the front of both the data list and the UI row.
    /// </summary>
    public void RefreshBlendent()
    {
        if(mams == null || mams[0] == null)
        {
            return;
        }
        if (currModelBlendent.GetMaterialBlendent(mams[0].MaterName) == null)
        {
            ModelClass.MaterialBlendent mb = new ModelClass.MaterialBlendent();
            mb.name = mams[0].MaterName;
            currModelBlendent.materialBlendents.Insert(0, mb);
            // Added already toggled on, with its toggle event raised.
            AddMaterial(mb, true, true);
        }
        // Checks the texture id against whichever material blendent is current at this point.
        if (mams[0].TextureComponent != null && !currMaterialBlendent.textureIDs.Contains(mams[0].TextureComponent.id))
        {
            currMaterialBlendent.textureIDs.Insert(0, mams[0].TextureComponent.id);
            AddTexture(mams[0].TextureComponent, true);
        }
    }

    public void Init(ModelClass.BlendentData blendentData, ModelClass.ModelBlendent modelBlendent, List<ModelAttrModifier> _mams, bool _isEdit = false, Action<ModelClass.ModelBlendent, string, BasicComponent> _OnChange = null)
    {
        this.isEdit = _isEdit;
        this.OnChange = _OnChange;
        currBlendentData = blendentData;
        currModelBlendent = modelBlendent;
        mams = _mams;
        // Can be null when no material blendent matches. InitMaterials then selects the first
        // toggle.
        currMaterialBlendent = currModelBlendent.GetMaterialBlendent(mams[0].MaterName);
        textBlendentName.text = modelBlendent.name;
        InitRelevance();
        InitMaterials();
    }

    private void ChangeRelevance(int arg0)
    {
        if (dropdownRelevance.options[arg0].text == nullValue)
        {
            currModelBlendent.relevanceName = null;
        }
        else
        {
            currModelBlendent.relevanceName = dropdownRelevance.options[arg0].text;
        }
    }

    private void InitRelevance()
    {
        dropdownRelevance.ClearOptions();
        List<string> option = new List<string>();
        option.Add(nullValue);

        // i counts only options actually added after the placeholder, so selectValue is the
        // dropdown index of relevanceName. For example, blendents X, Y and Z, with current Y and
        // relevance Z, give options [placeholder, X, Z] and selectValue 2. With no match,
        // selectValue stays 0, the placeholder.
        int i = 1;
        int selectValue = 0;
        foreach (ModelClass.ModelBlendent item in currBlendentData.modelBlendents)
        {
            if(item.name != currModelBlendent.name)
            {
                option.Add(item.name);
                if(item.name == currModelBlendent.relevanceName)
                {
                    selectValue = i;
                }
                i++;
            }
        }
        dropdownRelevance.AddOptions(option);
        if (dropdownRelevance.options.Count > selectValue)
        {
            dropdownRelevance.interactable = false;
            dropdownRelevance.value = selectValue;
            dropdownRelevance.interactable = true;
            // Raising the event by hand makes ChangeRelevance write relevanceName even when the
            // value was already selectValue.
            dropdownRelevance.onValueChanged.Invoke(selectValue);
        }
    }

    private void InitMaterials()
    {
        // Destroys the previous toggles before rebuilding from materialBlendents.
        ZalreRen.UITools.DestroyList(ref materialComItems);

        int materialIndex = 0;
        int currMaterialIndex = 0;
        foreach (ModelClass.MaterialBlendent materBlendent in currModelBlendent.materialBlendents)
        {
            AddMaterial(materBlendent);
            if (currMaterialBlendent != null && currMaterialBlendent.name == materBlendent.name)
            {
                currMaterialIndex = materialIndex;
            }
            materialIndex++;
        }

        // If currMaterialBlendent is null, the first material is selected.
        if (currMaterialIndex < materialComItems.Count)
        {
            // Same pattern as in AddMaterial: set the toggle on, then raise its event by hand so
            // the toggle's handler runs.
            materialComItems[currMaterialIndex].togSelect.interactable = false;
            materialComItems[currMaterialIndex].togSelect.isOn = true;
            materialComItems[currMaterialIndex].togSelect.interactable = true;
            materialComItems[currMaterialIndex].togSelect.onValueChanged.Invoke(true);
        }
    }

    /// <summary>
    /// Applies the material without rebuilding the texture row, then applies the given texture.
    /// </summary>
    public void SetMaterAndTexture(string mater, BasicComponent bc)
    {
        OnClickMaterial(mater, false);
        OnClickTexture(bc);
    }

    /// <summary>
    /// 添加材质
    /// </summary>
    /// <param name="materialBlendent"></param>
    /// <param name="isOn"></param>
    private void AddMaterial(ModelClass.MaterialBlendent materialBlendent, bool isOn = false, bool SetFirst = false)
    {
        MaterialBlendentItem materItem = GameObject.Instantiate(materialItem.gameObject, materialItem.transform.parent).GetComponent<MaterialBlendentItem>();
        if(SetFirst)
        {
            // Puts the new toggle at the front of the row, matching the Insert(0) in
            // RefreshBlendent.
            materItem.transform.SetAsFirstSibling();
        }
        materItem.gameObject.SetActive(true);
        materItem.Init(materialBlendent.name, isEdit,
            (bool _isOn, string str) =>
            {
                if (_isOn)
                {
                    OnClickMaterial(str);
                }
            },
            (string Value) => {
                DeleteMaterial(Value);
            }
        );

        if (isOn)
        {
            materItem.togSelect.interactable = false;
            materItem.togSelect.isOn = true;
            materItem.togSelect.interactable = true;
            materItem.togSelect.onValueChanged.Invoke(true);
        }
        materialComItems.Add(materItem);
    }

    /// <summary>
    /// 点击材质
    /// </summary>
    /// <param name="str"></param>
    private void OnClickMaterial(string str, bool refreshTexture = true)
    {
        if(string.IsNullOrEmpty(str))
        {
            return;
        }
        // Updated before applying, so later OnChange calls from OnClickTexture report this
        // material's name.
        currMaterialBlendent = currModelBlendent.GetMaterialBlendent(str);
        // OnChange is raised only when ChangMaterials returns true.
        if (FCLComm.ChangMaterials(str,mams))
        {
            OnChange?.Invoke(currModelBlendent, str, null);
        }
        if (refreshTexture)
        {
            InitTextures(currMaterialBlendent);
        }
    }

    /// <summary>
    /// 初始化贴图
    /// </summary>
    /// <param name="materalBlendent"></param>
    private void InitTextures(ModelClass.MaterialBlendent materalBlendent)
    {
        ZalreRen.UITools.DestroyList(ref textureComItems);

        // Builds one button per component, in GetBasicComponents order.
        List<BasicComponent> bcs = materalBlendent.GetBasicComponents();
        foreach (BasicComponent bc in bcs)
        {
            AddTexture(bc);
        }
        if(textureComItems.Count > 0)
        {
            // The first texture is applied automatically whenever a material's texture row is
            // rebuilt.
            this.OnClickTexture(bcs[0]);
        }
    }

    private void OnClickTexture(BasicComponent bcData)
    {
        if(bcData == null)
        {
            return;
        }
        // The texture arrives through a callback. Only the first loaded texture is used, and a
        // null or empty result changes nothing.
        MaterialManager.Instance.GetTexture2D(bcData.id, (tex) =>
        {
            if (tex != null && tex.Count > 0)
            {
                if (FCLComm.ChangTexture(tex[0], bcData,mams))
                {
                    // Reads currMaterialBlendent when the callback runs, not when the click
                    // happened.
                    OnChange?.Invoke(currModelBlendent, currMaterialBlendent.name, bcData);
                }
            }
        },true,true);
    }

    private void AddTexture(BasicComponent bc, bool SetFirst = false)
    {
        TextureBlendentItem texItem = GameObject.Instantiate(textureItem.gameObject, textureItem.transform.parent).GetComponent<TextureBlendentItem>();
        if (SetFirst)
        {
            // Puts the new button at the front of the row, matching the Insert(0) in
            // RefreshBlendent.
            texItem.transform.SetAsFirstSibling();
        }
        texItem.gameObject.SetActive(true);
        texItem.Init(bc, isEdit,
            (BasicComponent bcData) =>
            {
                OnClickTexture(bcData);
            },
            (BasicComponent bcData) =>
            {
                DeleteTexture(bcData);
            }
        );
        textureComItems.Add(texItem);
    }

    private void DeleteMaterial(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        MaterialBlendentItem materBlendentItem = null;
        // Removes only the first toggle whose currValue matches. The data entry is removed even
        // when no toggle is found.
        foreach (MaterialBlendentItem item in materialComItems)
        {
            if(item != null && item.currValue == name)
            {
                materBlendentItem = item;
                break;
            }
        }

        if (materBlendentItem != null)
        {
            materialComItems.Remove(materBlendentItem);
            Destroy(materBlendentItem.gameObject);
        }
        currModelBlendent.Remove(name);
    }

    private void DeleteTexture(BasicComponent bc)
    {
        if(bc == null)
        {
            return;
        }
        TextureBlendentItem texItem = null;
        // Buttons are matched by component id, not by reference.
        foreach (TextureBlendentItem item in textureComItems)
        {
            if(item != null && item.bc.id == bc.id)
            {
                texItem = item;
                break;
            }
        }

        if (texItem != null)
        {
            textureComItems.Remove(texItem);
            Destroy(texItem.gameObject);
        }

        // Removes the id from the material blendent that is currently selected.
        currMaterialBlendent.Remove(bc.id);
    }
}
