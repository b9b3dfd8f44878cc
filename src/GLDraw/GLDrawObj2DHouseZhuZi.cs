/*
 * Draws a NewZhuziMng as a straight prism, and reports the manager's CZhuZi data as the object
 * that the shape represents.
 */
using UnityEngine;
using System.Collections.Generic;
using Data.House.Client;

namespace GLDraw
{
    public class GLDrawObj2DHouseZhuZi : GLDrawObj2DHouseStraightPrism
    {
        public NewZhuziMng mng { get; protected set; }

        public CZhuZi data { get; protected set; }

        public GLDrawObj2DHouseZhuZi(EditorControl2D cam, NewZhuziMng mng)
        {
            this.cam = cam;
            this.mng = mng;

            // With a null manager, data stays null and GetPrtObjs returns a list holding one null.
            if (this.mng != null)
            {
                data = this.mng.GetDataRef<CZhuZi>();
            }

            // data is set before InitBase and InitInfo run.
            InitBase(mng);
            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }

        public override void InitInfo()
        {
            base.InitInfo();
        }
    }
}
