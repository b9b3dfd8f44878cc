// Stand-in for vsCore's drawing base: lines and texts of a DXF drawing become child objects holding a LineRenderer or TextMesh with their points, text and colour; nothing is drawn.
using netDxf.Entities;
using UnityEngine;

namespace vsCore
{
    public partial class EntitiesBase : MonoBehaviour
    {
        public Material GoDefaultMat = new Material(Shader.Find("Unlit/Color"));

        /// <summary>
        /// Drawing coordinates are scaled, then moved by position.
        /// </summary>
        static UnityEngine.Vector3 Place(netDxf.Vector3 point, UnityEngine.Vector3 position, UnityEngine.Vector3 scale)
        {
            return position + UnityEngine.Vector3.Scale(new UnityEngine.Vector3((float)point.X, (float)point.Y, (float)point.Z), scale);
        }

        public void DrawLine(Transform parent, Line line, Color color, UnityEngine.Vector3 position, UnityEngine.Vector3 scale)
        {
            var go = new GameObject("Line");
            go.transform.SetParent(parent, false);
            LineRenderer renderer = go.AddComponent<LineRenderer>();
            renderer.useWorldSpace = false;
            renderer.sharedMaterial = new Material(GoDefaultMat) { color = color };
            renderer.startColor = renderer.endColor = color;
            renderer.positionCount = 2;
            renderer.SetPosition(0, Place(line.StartPoint, position, scale));
            renderer.SetPosition(1, Place(line.EndPoint, position, scale));
        }

        public void DrawText(Text text, Color color, UnityEngine.Vector3 position, UnityEngine.Vector3 scale)
        {
            var go = new GameObject("Text");
            go.transform.SetParent(transform, false);
            go.transform.localPosition = Place(text.Position, position, scale);
            go.transform.localRotation = Quaternion.Euler(0f, 0f, (float)text.Rotation);
            TextMesh textMesh = go.AddComponent<TextMesh>();
            textMesh.text = text.Value;
            textMesh.characterSize = (float)text.Height * scale.y;
            textMesh.color = color;
        }
    }
}
