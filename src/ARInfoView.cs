/*
 * A panel that edits one light and one target transform. The intensity slider sets the light's
 * intensity and shadow strength as a percentage, and two circle sliders set the light's x and y
 * local Euler angles. A scale slider, linked to an input field, sets the target's uniform scale as
 * a percentage. OnOpen wires every listener, so it must run before the controls react. Init stores
 * the light and target and copies their current values into the controls. isInit is held true
 * during Init and SetPreValue so SetSlider does not overwrite the input text while code moves the
 * slider.
 */
using CommFun;
using UnityEngine;
using UnityEngine.UI;

public class ARInfoView : UIBase
{
    public Button closeBtn;
    public Button closeBtn1;
    public Button openBtn;
    public RectTransform rectWindow;

    public Text lightIntensityText;
    public Slider lightIntensitySlider;

    public UICircleSlider circleSliderAngle;
    public UICircleSlider circleSliderDirection;

    public InputField inputPreValue;
    public Button btnStandardSize;
    public Slider slider;
    bool isInit = false;
    private int defaultValue = 0;

    public Transform target;
    public Light curLight;

    public override void OnOpen()
    {
        lightIntensitySlider.onValueChanged.AddListener(SetLightIntensity);
        inputPreValue.onEndEdit.AddListener(SetPreValue);

        btnStandardSize.onClick.AddListener(
              () =>
              {
                  // The standard-size button sends "100" through the same path as typed input,
                  // which gives a target scale of 1 on every axis.
                  SetPreValue(100.ToString());
              });

        closeBtn.onClick.AddListener(Close);
        closeBtn1.onClick.AddListener(Close);
        openBtn.onClick.AddListener(Open);
        slider.onValueChanged.AddListener(SetSlider);
        circleSliderAngle.ActionOnDrag = FunActionOnDragAngle;
        circleSliderDirection.ActionOnDrag = FunActionOnDragDirection;
    }

    private void FunActionOnDragDirection(float f)
    {
        if (curLight!=null)
        {
            // Only the y angle changes; the x and z angles are read back from the transform and
            // kept.
            curLight.transform.localEulerAngles = new Vector3(curLight.transform.localEulerAngles.x, f, curLight.transform.localEulerAngles.z);
        }
    }

    private void FunActionOnDragAngle(float f)
    {
        if (curLight != null)
        {
            curLight.transform.localEulerAngles = new Vector3(f, curLight.transform.localEulerAngles.y, curLight.transform.localEulerAngles.z);
        }
    }

    private void SetLightIntensity(float f)
    {
        if (lightIntensityText!=null)
        {
            lightIntensityText.text=Mathf.RoundToInt(f) +"%";
                }
        if (curLight != null)
        {
            // The slider works in percent, so a value of 50 gives an intensity of 0.5 and a shadow
            // strength of 0.5.
            curLight.intensity = f/100;
            curLight.shadowStrength = f / 100;
        }
    }


    public void Init(Transform _target, Light _light)
    {
        isInit = true;
        target = _target;
        curLight = _light;

        InitInfo();
        isInit = false;
    }

    private void InitInfo()
    {
        if (curLight!=null)
        {
            lightIntensitySlider.value = curLight.intensity*100;
            // GetAngelByValue converts the light's current x angle into the circle slider's own
            // position before Init applies it.
            circleSliderAngle.Init(circleSliderAngle.GetAngelByValue(curLight.transform.localEulerAngles.x));
            circleSliderDirection.Init(circleSliderDirection.GetAngelByValue(curLight.transform.localEulerAngles.y));      
        }

        if (target != null)
        {
            // Only the x scale is read, because SetSlider always writes the same value to all
            // axes; a scale of 1.25 shows as 125.
            slider.value = Mathf.RoundToInt(target.transform.localScale.x * 100);
        }
    }

    private void SetSlider(float arg0)
    {
        if (!isInit)
        {
            inputPreValue.text = Mathf.CeilToInt(arg0).ToString();
        }

        if (target != null)
        {
            // CeilToInt rounds the slider value up before the division, so 37.2 gives a scale of
            // 0.38 on every axis.
            target.transform.localScale = Vector3.one * Mathf.CeilToInt(arg0) / 100;
        }
    }

    void Open()
    {
        rectWindow.gameObject.SetActive(true);
    }

    void Close()
    {
        rectWindow.gameObject.SetActive(false);
    }

    private void SetPreValue(string arg0)
    {
        isInit = true;

        // InputValueRange receives the typed text, the slider bounds rounded to integers and
        // defaultValue (0); its result is written back to both the field and the slider.
        int f = CommFuns.InputValueRange(arg0, Mathf.RoundToInt(slider.minValue), Mathf.RoundToInt(slider.maxValue), defaultValue);
        inputPreValue.text = f.ToString();

        slider.value = f;
        isInit = false;
    }

    public override void OnClose()
    {
    }
}
