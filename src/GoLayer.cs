/*
 * Builds Unity drawings from the entities of one DXF layer. Set must run first: it stores the
 * layer and creates the material whose color every drawn item uses. Load makes two passes over the
 * list. The first draws the contents of visible, non-empty block inserts. The second draws
 * entities owned by model space, each through DrawItem.
 */
using System.Collections.Generic;
using UnityEngine;
using netDxf.Entities;
using netDxf.Tables;
using netDxf;
using Vector3 = UnityEngine.Vector3;
using vsCore;
using DG.Tweening;

public class GoLayer : EntitiesBase
{
    public Material LayerMaterial;
    public Color MainColor;
    static public GoLayer DefaultLayer = null;
    public Layer layer2;
    public float ZoomAdjust = 1f;
    public static Dictionary<string, GameObject> ParentDic = new Dictionary<string, GameObject>();

    public void Set(Layer layer)
    {
        this.layer2 = layer;
        LayerMaterial = new Material(GoDefaultMat);
        // DXF color channels are bytes from 0 to 255, so dividing by 255f maps them to Unity's 0–1
        // range; for example, 128 becomes about 0.502. Alpha is fixed at fully opaque.
        LayerMaterial.color = new Color(layer.Color.R / 255f, layer.Color.G / 255f, layer.Color.B / 255f, 1);
        MainColor = LayerMaterial.color;
    }

    public void Load(List<DxfObject> dxf)
    {
        foreach (var item in dxf)
        {
            if (item.GetType() == typeof(netDxf.Entities.Insert))//块文件
            {
                Insert d = (Insert)item;
                if (d.IsVisible && d.Block.Entities.Count != 0)
                {
                    Vector3 pos = new Vector3((float)d.Position.X, (float)d.Position.Y, (float)d.Position.Z);
                    Vector3 NewScale = new Vector3((float)d.Scale.X, (float)d.Scale.Y, (float)d.Scale.Z);
                    // Each block entity is drawn at the insert's position and scale.
                    foreach (var subItem in d.Block.Entities)//父空间插入的块，直接读取解析
                        DrawItem(subItem, pos, NewScale);
                }
            }
        }
        //create Entities object.
        foreach (var item in dxf)
        {
            // Entities with any other owner are not drawn by this loop.
            if (item.Owner.ToString() == "*Model_Space")//解析所有属于模型空间的图元
                DrawItem(item, Vector3.zero, Vector3.one);
        }
    }


    public void DrawItem(DxfObject entity, Vector3 position, Vector3 scale)
    {
        EntityObject entity2 = entity as EntityObject;
        // Non-entity objects and hidden entities draw nothing. Of the visible types, only Text and
        // Line produce output; all others are ignored.
        if (entity2 == null) return;
        if (entity2.IsVisible == false)
            return;
        System.Type T = entity.GetType();
        if (T == typeof(Text))//txt
        {
            Text d = (Text)entity;
            DrawText(d, LayerMaterial.color, position, scale);
        }
        else if (T == typeof(Line))//Line
        {
            Line d = (Line)entity;
            DrawLine(transform, d, LayerMaterial.color, position, scale);
        }
    }

}
