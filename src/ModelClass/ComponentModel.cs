/*
 * Data classes for assembled models. ComponentModel forms a tree: each node names a component by a
 * numeric id string, owns model bases and may hold child components. Its collection methods walk
 * that tree, rebuild the node's own texture or component id list, and merge positive, unseen ids
 * into the caller's list. ColumnArk and DoorComponent wrap a shell or door component with further
 * components and forward texture replacements into them. BlendentData, ModelBlendent and
 * MaterialBlendent form a name-keyed lookup from models to materials to texture ids.
 */
using System.Collections.Generic;
using System.Linq;
using CommFun;
using BelraDor;
using UnityEngine;

namespace ModelClass
{
    /// <summary>
    /// 构建生成模型 组件 Rx
    /// </summary>
    public class ComponentModel : ComponentBaseData
    {
        //组件的镜像基础
        public int mirror_x = 1;
        public int mirror_y = 1;
        //组件的展开基础 1正向 0反向
        public int direction = 1;

        public string path;

        public int leftCorner;

        public int rightCorner;

        public bool isGroupRoot;

        public long groupBCID;

        public long groupID;

        public string componentID;

        public List<long> textureIDs = new List<long>();

        public List<long> componentIDs = new List<long>();

        public bool rootIsOne;

        public bool isLock;

        public string colorLight;

        public LightZALREREN light;

        public List<LightZALREREN> lights;

        public AnimationZALREREN anim;

        /// <summary>
        /// Each model base gives its textureID, and when it carries spell plate JSON, also the
        /// plate's texture and component ids.
        /// </summary>
        public List<ModelBaseData> modelBases = new List<ModelBaseData>();

        /// <summary>
        /// May be null; all three tree walks below check for that before recursing.
        /// </summary>
        public List<ComponentModel> components;

        public ShareInfo shareInfo;

        public Deformed deformed;

        //面板造型信息
        public BlendentData blendent;

        public long GetID()
        {
            // componentID must hold a valid long, as long.Parse throws on null, empty or
            // non-numeric text.
            return long.Parse(componentID);
        }

        public BasicComponent GetBasicComponent()
        {
            // Null or empty ids return null before parsing; other ids are looked up in
            // ConfigDataManger's local component table.
            if (string.IsNullOrEmpty(componentID)) return null;
            return ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(componentID));
        }

        /// <summary>
        /// 获取是否为指定组件类型
        /// </summary>
        public bool IsComponentType(ComponentType type)
        {
            var component = GetBasicComponent();
            if (component == null)
            {
                // A missing component is logged and counted as no match.
                Debug.Log($"组件为空！");
                return false;
            }

            return component.GetComponentType() == type;
        }

        /// <summary>
        /// 更改贴图信息
        /// </summary>
        /// <param name="newID"></param>
        /// <param name="oldID"></param>
        public void ChangeTextureID(long newID, long oldID)
        {
            // Nothing changes unless this component's own list holds oldID, so children are
            // reached only through a parent that holds it. Remove takes out one occurrence, and
            // newID is added only if it is absent.
            if (textureIDs.Contains(oldID))
            {
                textureIDs.Remove(oldID);
                if (!textureIDs.Contains(newID)) textureIDs.Add(newID);
                foreach (var t in modelBases)
                {
                    //修改模型信息数据
                    if (t.textureID == oldID)
                    {
                        t.textureID = newID;
                    }
                }

                if (components != null)
                {
                    foreach (var t in components)
                    {
                        t.ChangeTextureID(newID, oldID);
                    }
                }
            }
        }

        /// <summary>
        /// 获取贴图编号
        /// </summary>
        public void GetTextureIDs(ref List<long> ids)
        {
            // The own list is cleared first so ids no longer used drop out. It is then refilled
            // from model bases, their spell plates and children, each child appending into this
            // list through the ref argument.
            textureIDs.Clear();
            foreach (var t in modelBases)
            {
                // Ids of zero or below are left out, so model bases on 5, 5 and 0 give the list
                // [5].
                if (!textureIDs.Contains(t.textureID) && t.textureID > 0)
                    textureIDs.Add(t.textureID);
                if (string.IsNullOrEmpty(t.jsonData_CSP)) continue;
                t.GetCSpellPlate().GetTextureIDs(ref textureIDs);
            }

            if (components != null)
            {
                foreach (var t in components)
                {
                    t.GetTextureIDs(ref textureIDs);
                }
            }

            // The rebuilt list is merged into the caller's, skipping ids already present and any
            // not above zero.
            foreach (var t in textureIDs)
            {
                if (!ids.Contains(t) && t > 0)
                    ids.Add(t);
            }
        }

        /// <summary>
        /// 获取组件编号
        /// </summary>
        public void GetComponentIDs(ref List<long> ids)
        {
            // Follows the rebuild-then-merge pattern of GetTextureIDs, seeded with this
            // component's own id when componentID is non-empty and positive; non-numeric text
            // throws from long.Parse.
            componentIDs.Clear();
            long tID = 0;
            if (!string.IsNullOrEmpty(componentID))
                tID = long.Parse(componentID);
            if (tID > 0 && !componentIDs.Contains(tID))
                componentIDs.Add(tID);
            if (components != null)
            {
                foreach (var t in components)
                {
                    // Children add their ids into this component's list, which is merged upward
                    // below.
                    t.GetComponentIDs(ref componentIDs);
                }
            }

            foreach (var t in modelBases)
            {
                if (string.IsNullOrEmpty(t.jsonData_CSP)) continue;
                t.GetCSpellPlate().GetComponentIDs(ref componentIDs);
            }


            foreach (var t in componentIDs)
            {
                if (!ids.Contains(t)&&t>0)
                    ids.Add(t);
            }
        }

        /// <summary>
        /// Measured size (mm) and centre of the model the component was read from; not stored.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore] public float length;
        [Newtonsoft.Json.JsonIgnore] public float height;
        [Newtonsoft.Json.JsonIgnore] public float width;
        [Newtonsoft.Json.JsonIgnore] public Vector3 center;
    }

    /// <summary>
    /// 构建生成模型 方柱 Rx
    /// </summary>
    public class ColumnArk
    {
        //方柱类型
        public int type = 6;

        //方柱路径
        public string path = "";

        //方柱的壳子
        public ComponentModel shellComponent;

        //根物体
        public bool rootIsOne;

        //方柱的编号
        public List<long> textureIDs = new List<long>();
        public List<long> componentIDs = new List<long>();

        //方柱的组件
        public List<ComponentModel> components = new List<ComponentModel>();

        //方柱子的门
        public List<DoorComponent> doors = new List<DoorComponent>();

        public void ChangeID(long newID, long oldID)
        {
            // Acts only when oldID is in the column's own list. newID is appended without a
            // presence check, then the shell and every child get the same replacement, so
            // shellComponent must be set.
            if (textureIDs.Contains(oldID))
            {
                textureIDs.Remove(oldID);
                textureIDs.Add(newID);
                shellComponent.ChangeTextureID(newID, oldID);
                foreach (var t in components)
                {
                    t.ChangeTextureID(newID, oldID);
                }
            }
        }

        public int thickness_Left = -10000;
        public int thickness_Right = -10000;
        public int thickness_Up = -10000;
        public int thickness_Down = -10000;
        public int thickness_Front = -10000;
        public int thickness_Back = -10000;
    }

    /// <summary>
    /// 构建生成模型 门柜 Rx
    /// </summary>
    public class DoorComponent
    {
       
        //组件数据
        public List<long> textureIDs;
        /// <summary>
        /// These two lists start null, unlike the other classes' lists, and textureIDs must be
        /// assigned before ChangeID reads it.
        /// </summary>
        public List<long> componentIDs;

        /// <summary>
        /// 门壳
        /// </summary>
        public ComponentModel doorComponent;

        /// <summary>
        /// 门类型
        /// </summary>
        public int type = 8;

        public bool rootIsOne;

        public string doorName = "";

        public string path = "";
        public List<ComponentModel> components = new List<ComponentModel>();

        public void ChangeID(long newID, long oldID)
        {
            // Same steps as ColumnArk.ChangeID, with doorComponent as the shell.
            if (textureIDs.Contains(oldID))
            {
                textureIDs.Remove(oldID);
                textureIDs.Add(newID);
                doorComponent.ChangeTextureID(newID, oldID);
                foreach (var t in components)
                {
                    t.ChangeTextureID(newID, oldID);
                }
            }
        }
    }

    /// <summary>
    /// 方案数据类型
    /// </summary>
    public class SchemeDataType
    {
        public int type = -1;
    }

    /// <summary>
    /// 构建生成模型 模型编辑
    /// </summary>
    public class ModelEdit
    {
        //模型编辑类型
        public int type = 7;

        //模型集合
        public List<ComponentModel> componentModels = new List<ComponentModel>();

        //对应模型编辑器贴图集合
        public List<long> textureIDs = new List<long>();

        //对应组件集合
        public List<long> componentIDs = new List<long>();
    }

    /// <summary>
    /// 面板造型数据
    /// </summary>
    public class BlendentData
    {
        public List<ModelBlendent> modelBlendents = new List<ModelBlendent>();

        /// <summary>
        /// Collects texture ids from every material of every model, each id once, in first-seen
        /// order.
        /// </summary>
        public List<long> GetTextureID()
        {
            List<long> ids = new List<long>();
            foreach (var t in modelBlendents)
            {
                foreach (var v in t.materialBlendents)
                {
                    foreach (var m in v.textureIDs)
                    {
                        if (!ids.Contains(m))
                        {
                            ids.Add(m);
                        }
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// Names are listed in model order, including duplicates and nulls.
        /// </summary>
        public List<string> GetModelName()
        {
            List<string> names = new List<string>();
            foreach (var t in modelBlendents)
            {
                names.Add(t.name);
            }

            return names;
        }

        /// <summary>
        /// Returns every model whose relevanceName equals name by ordinal comparison, or an empty
        /// list; a null name matches null relevance names.
        /// </summary>
        public List<ModelBlendent> GetRelevanceModelBlendent(string name)
        {
            List<ModelBlendent> names = new List<ModelBlendent>();
            foreach (var t in modelBlendents)
            {
                if (string.Equals(t.relevanceName, name))
                {
                    names.Add(t);
                }
            }

            return names;
        }

        /// <summary>
        /// Returns the first model with exactly that name, or null.
        /// </summary>
        public ModelBlendent GetModelBlendent(string name)
        {
            foreach (var t in modelBlendents)
            {
                if (string.Equals(t.name, name))
                {
                    return t;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// 面板造型模型数据
    /// </summary>
    public class ModelBlendent
    {
        public string name;
        public string relevanceName;
        public List<MaterialBlendent> materialBlendents = new List<MaterialBlendent>();

        public List<string> GetMaterialName()
        {
            List<string> names = new List<string>();
            foreach (var t in materialBlendents)
            {
                names.Add(t.name);
            }

            return names;
        }

        public MaterialBlendent GetMaterialBlendent(string name)
        {
            foreach (var t in materialBlendents)
            {
                if (string.Equals(t.name, name))
                {
                    return t;
                }
            }

            return null;
        }

        public void Remove(string materName)
        {
            // Removes only the first material with that name; an unknown name is ignored.
            var m = GetMaterialBlendent(materName);
            if (m != null)
            {
                materialBlendents.Remove(m);
            }
        }

        /// <summary>
        /// 是否含有贴图
        /// </summary>
        public bool HaveTexture()
        {
            // True as soon as any material holds a texture id; false when there are no materials.
            foreach (var t in materialBlendents)
            {
                if (t.textureIDs.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// 面板造型材质数据
    /// </summary>
    public class MaterialBlendent
    {
        public string name;
        public List<long> textureIDs = new List<long>();

        public List<BasicComponent> GetBasicComponents()
        {
            // The texture ids double as component ids for the ConfigDataManger lookup.
            return ConfigDataManger.Instance.GetLoadComponentDicForIDs(textureIDs);
        }

        public void Remove(long id)
        {
            // List.Remove drops only the first occurrence, so an id stored twice stays once.
            if (textureIDs.Contains(id))
            {
                textureIDs.Remove(id);
            }
        }
    }
}
