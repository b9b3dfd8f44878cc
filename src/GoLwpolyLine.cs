using UnityEngine;

public class GoLwpolyLine : MonoBehaviour
{
    public GameObject goLine;
    public void Set(netDxf.Entities.LwPolyline item, Color ParentColor, float ScaleX = 1, float ScaleY = 1)
    {

        // Segments are created one per consecutive vertex pair. Five vertices give four segments,
        // or five when the polyline is closed; fewer than two give none.
        GoLayer Layer = GoView.GetLayer(item.Layer.Name);
        int segmentCount = item.IsClosed && item.Vertexes.Count > 2 ? item.Vertexes.Count : item.Vertexes.Count - 1;
        for (int index = 0; index < segmentCount; index++)
        {
            var obj = Instantiate(goLine);
            obj.transform.parent = this.gameObject.transform;
            // Reset so segment coordinates stay relative to this object.
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<GoLine>().Set(Layer, item.Vertexes[index].Position, item.Vertexes[(index + 1) % item.Vertexes.Count].Position, ParentColor, ScaleX, ScaleY);
        }
    }
}
