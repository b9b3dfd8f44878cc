/*
 * Base for drawable shapes: it holds the draw order and provides a no-op Check and a CheckRay that
 * reports no hit.
 */
using UnityEngine;

namespace DrawObjs
{
    public class OrthographicObjBase
    {
		/// <summary>渲染顺序,单位:mm(只有fillmesh才有效，因为GL渲染的概念中只有z，z越大先绘制.fillmesh解决不了旋转遮挡严重问题，目前没有更好的解决方法)</summary>
		public int order_mm { get; protected set; }

        public virtual void Check(CameraBase camera)
		{
		}

		public virtual bool CheckRay(Vector2 w_point_mm, CameraBase camera)
		{
			return false;
		}
	}
}
