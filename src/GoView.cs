using System.Collections.Generic;
using UnityEngine;
using netDxf;

/// <summary>
/// Shows a DXF document: one child GoLayer per drawing layer, loaded with the entities of that
/// layer. Layers are found by name through GetLayer.
/// </summary>
public class GoView : MonoBehaviour
{
    public DxfDocument Docment { get; private set; }
    private static Dictionary<string, GoLayer> layers = new Dictionary<string, GoLayer>();

    /// <summary>
    /// The layers of the previous document are destroyed before the new one is built.
    /// </summary>
    public void SetDocment(DxfDocument doc)
    {
        foreach (var item in layers.Values)
        {
            if (item != null) Destroy(item.gameObject);
        }
        layers.Clear();
        Docment = doc;
        if (doc == null) return;
        var dic = new Dictionary<GoLayer, List<DxfObject>>();
        foreach (var entity in doc.Entities)
        {
            if (entity.Layer == null) continue;
            if (!layers.TryGetValue(entity.Layer.Name, out GoLayer layer))
            {
                var go = new GameObject(entity.Layer.Name);
                go.transform.SetParent(transform, false);
                layer = go.AddComponent<GoLayer>();
                layer.Set(entity.Layer);
                layers.Add(entity.Layer.Name, layer);
                dic.Add(layer, new List<DxfObject>());
            }
            dic[layer].Add(entity);
        }
        foreach (var item in dic)
        {
            item.Key.Load(item.Value);
        }
    }

    /// <summary>
    /// A name that no layer of the document has gives GoLayer.DefaultLayer.
    /// </summary>
    public static GoLayer GetLayer(string name)
    {
        if (name != null && layers.TryGetValue(name, out GoLayer layer))
        {
            return layer;
        }
        return GoLayer.DefaultLayer;
    }
}
