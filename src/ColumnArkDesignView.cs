/*
 * Switches the app into model-show mode while this view is open and routes input events to the
 * model viewer's cameras. Closing the view leaves model-show mode and closes the shared design
 * controller.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ColumnArkDesignView : UIBase
{
    public CoumnArkDesignCtl coumnArkDesignCtl;
    public override void OnOpen()
    {
        App.Instance.EnterModelShow(true);

        RootManager.Instance.SetEventsCameras(1);
        ModelViewer.ActivateModelViewer.SetCameraEvents(true);
    }

    public override void OnBecomeTopUI(UIType uiType)
    {
    }

    public override void OnBecomeSecondaryUI(UIType topUIType, string topUIName)
    {
    }

    public override void OnMessage(string msgName, object msgData)
    {

    }

    public override void OnAfterPlayOpenAnimation()
    {

    }
    public override void OnBeforePlayCloseAnimation()
    {

    }


    public override void OnClose()
    {
        // This undoes the EnterModelShow call made in OnOpen, so the two calls stay paired.
        App.Instance.ExitModelShow();

        UIDesignCtl.Instance.Close();
    }
}
