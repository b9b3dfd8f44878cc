/*
 * Draws the MY layer: the last chosen object's highlight, then a small map of rooms, mkss items
 * and the camera. Init finds the house manager and its MY control. DoAdd skips the animation,
 * load, chutu and screenshot states and the render, record and ditu editor types. Materials use
 * Unity's built-in GUI/Text Shader.
 */
using UnityEngine;
using GLDraw;
using static GLDraw.GLDrawObjColors;
using static HouseEditorControlMY;

public class HouseEditorGLMY : EditorGLMY
{

    HouseEditorGLMng glmng;
    HouseEditorControlMng conmng;
    HouseEditorControlMY con;


    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();


    }

    protected override string GetMaterialShaderName()
    {
        return "GUI/Text Shader";
    }

    public override void Init(EditorGLMng mng)
    {
        base.Init(mng);
        glmng = GetGLMng<HouseEditorGLMng>();
        if (glmng != null)
        {
            conmng = glmng.GetEditorControlMng<HouseEditorControlMng>();
            if (conmng != null)
            {
                con = conmng.contrlmy as HouseEditorControlMY;
            }
        }
    }

    protected override void DoAdd()
    {
        base.DoAdd();

        if (conmng == null)
        {
            return;
        }

        if (conmng.state == EditorState.animation)
        {
            return;
        }

        if(conmng.state == EditorState.load)
        {
            return;
        }

        if (conmng.state == EditorState.chutu)
        {
            return;
        }

       

        if (conmng.state == EditorState.screenshot)
        {
            return;
        }

        if (conmng.editor_editor_type == EditorEditorType.e_render)
        {
            return;
        } 
        
        if (conmng.editor_editor_type == EditorEditorType.e_record)
        {
            return;
        }

        if (conmng.editor_editor_type == EditorEditorType.e_ditu)
        {
            return;
        }


        DrawChoose();

        DrawSmallMap();


    }


    void DrawChoose()
    {
        if (con == null)
        {
            return;
        }
        var choose = con.GetLastCurentChoose();
        DrawDrawObjChoose(choose, con.ctlsub);
    }



    void DrawSmallMap()
    {
        if(con == null)
        {
            return;
        }

        if(con.map == null)
        {
            return;
        }

        // The map is refreshed with the screen aspect ratio (1920 by 1080 gives about 1.78). Hover
        // and click checks then run before gl_curent_map_click and gl_curent_map_hover are read.
        con.map.Update(Screen.width * 1.0f / Screen.height);
        con.map.CheckRayObjHover();
        con.map.CheckRayObjIn();


        var rooms = con.map.gl_map_rooms;
        var mkss = con.map.gl_map_mkss;
        var p1 = con.map.gl_curent_map_click;
        var p2 = con.map.gl_curent_map_hover;

        if (rooms != null)
        {
            for (int i = 0; i < rooms.Count; i++)
            {
                var temp = rooms[i];
                if (temp == null)
                {
                    continue;
                }

                // An item that matches the current click or hover uses its choose_dic; otherwise
                // it uses its default_dic. The mkss items follow the same rule.
                if (temp == p1 || temp == p2)
                {
                    DrawOrthographicRayObj(temp.rayobj.choose_dic);
                }
                else
                {
                    DrawOrthographicRayObj(temp.rayobj.default_dic);
                }
            }
        }

        if (mkss != null)
        {
            for (int i = 0; i < mkss.Count; i++)
            {
                var temp = mkss[i];
                if (temp == null)
                {
                    continue;
                }

                if (temp == p1 || temp == p2)
                {
                    DrawOrthographicRayObj(temp.rayobj.choose_dic);
                }
                else
                {
                    DrawOrthographicRayObj(temp.rayobj.default_dic);
                }
            }
        }

        Color _color = GetColorByType(GLDrawObjColorType.e_color_red100);
        Color _color2 = GetColorByType(GLDrawObjColorType.e_color_red200);

        // Adds the camera marker from the control's position, Euler angles and field of view, in
        // red100 and red200.
        con.map.AddDrawCamera(this, con.transform.position, con.transform.eulerAngles, con.GetFOV(), _color, _color2, 0.6f, 0.1f, true, true, true);


        // The click is cleared only after both lists have used it for highlighting.
        con.map.ClearCurentMapClick();

    }



}
