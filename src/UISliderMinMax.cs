/*
 * Edits a float between min_data and max_data with a 0..1 slider whose def_slider_v position
 * stands for def_data, and reports changes through ActionOnChange. The mapping is piecewise linear
 * on each side of the default. InitUI converts the value to a slider position and a label, and
 * onValueChanged converts back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISliderMinMax : MonoBehaviour
{
    public System.Action<float> ActionOnChange;
    [SerializeField]private Slider slider;
    [SerializeField]private Text text;
    [SerializeField]private Button btn_reset;
    private float data = -4f;
    private float def_data;
    private float min_data = -1f;
    private float max_data = 1f;
    private float def_slider_v = 0.5f;
    /// <summary>
    /// False while InitUI writes the slider, so the resulting onValueChanged call is ignored
    /// instead of re-entering and firing ActionOnChange. It is also false until Init is first
    /// called.
    /// </summary>
    bool b_init_ok = false;
    private void Awake()
    {
        InitEvet();
    }
    private void OnDestroy()
    {
        ActionOnChange = null;
    }
    public void Init(float data,float def_data,float min_data,float max_data,float def_slider_v = 0.5f)
    {
        this.data = data;
        this.def_data = def_data;
        this.min_data = min_data;
        this.max_data = max_data;
        this.def_slider_v = def_slider_v;
        InitUI();
    }
    void InitUI()
    {
        b_init_ok = false;
        if (data == def_data)
        {
            slider.value = def_slider_v;
        }
        else
        {
            float d_v1 = def_data - min_data;
            float d_v2 = max_data - def_data;
            float s_v = 1;
            if (data < def_data)
            {
                s_v = (data - min_data) / d_v1 * def_slider_v;

            }
            else
            {
                // With min -1, default 0, max 1 and default position 0.5, data 0.5 gives 0.5 + 0.5
                // * 0.5 = 0.75.
                s_v = def_slider_v + ((data - def_data) / d_v2) * (1 - def_slider_v);
            }
            slider.value = s_v;
        }
        // The label shows the slider position as -100 to 100 regardless of the data range, so 0.75
        // shows "50.00".
        float t_v = -100 + 200 * slider.value;
        text.text = t_v.ToString("f2");
        btn_reset.gameObject.SetActive(data != def_data);
        b_init_ok = true;
    }
    void InitEvet()
    {
        slider.onValueChanged.AddListener(onValueChanged); 
        btn_reset.onClick.AddListener(FunClickReset);
    }

    void FunClickReset()
    {
        if(!b_init_ok) { return; }
        data = def_data;
        InitUI();
        ActionOnChange?.Invoke(data);
    }
    void onValueChanged(float v)
    {
        if(!b_init_ok) { return; }

       
        if(v == def_slider_v)
        {
            data = def_data;
        }
        else
        if(v < def_slider_v)
        {
            float d_v1 = def_data - min_data;
            // Inverse of InitUI: with the same ranges, v 0.25 gives -1 + 0.25 * 1 / 0.5 = -0.5.
            data = min_data + v * d_v1 / def_slider_v;
        }
        else
        {
            float d_v2 = max_data - def_data;
            data = def_data + (v - def_slider_v) * d_v2 / (1 - def_slider_v);
        }
        InitUI();
        ActionOnChange?.Invoke(data);
    }
    public float GetData()
    {
        return data;
    }

}
