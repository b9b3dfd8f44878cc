/*
 * Hides every UI page and opens EditorView, which is built from the model and camera pose; when
 * that view closes it calls ShowTopHide(true).
 */
using BelraDor;
using UnityEngine;
public static class ModelToHouseHelper
{
    public static void EnterHouse(BasicComponent model_com, Vector3 camera_pos, Vector3 camera_dir)
    {
        UIMgr.Instance.HideAllPage();

        UIMgr.Instance.Open("EditorView", false, (obj) =>
        {
            var tw = obj.GetComponent<EditorView>();
            if (tw != null)
            {
                tw.ActionOnUIClose = () =>
               {
                   UIMgr.Instance.ShowTopHide(true);
               };
                tw.InitSceneFormModel(model_com, camera_pos, camera_dir);
            }
        });
    }
}
