/*
 * Shows the inherited info string as uitarget's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILableextSize3D : UILableBase3D
{
    [SerializeField]
    private Text uitarget;

    protected override void Init()
    {
        uitarget.text = info;
    }
}
