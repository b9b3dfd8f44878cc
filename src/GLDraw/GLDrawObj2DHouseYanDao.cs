/*
 * Draws a NewYanDaoMng as a straight prism, and reports the manager's CYanDao data as the object
 * that the shape represents.
 */
using UnityEngine;
using System.Collections.Generic;
using Data.House.Client;

namespace GLDraw
{
    public class GLDrawObj2DHouseYanDao : GLDrawObj2DHouseStraightPrism
    {
        public NewYanDaoMng mng { get; protected set; }

        public CYanDao data { get; protected set; }

        public GLDrawObj2DHouseYanDao(EditorControl2D cam, NewYanDaoMng mng)
        {
            this.cam = cam;
            this.mng = mng;

            // With a null manager, data stays null and GetPrtObjs returns a list holding one null.
            if (this.mng != null)
            {
                data = this.mng.GetDataRef<CYanDao>();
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
