/*
 * Base for open and closed figure data: an int figure type plus a parameter string, with change
 * methods that report whether a value actually changed.
 */
using ModelClass;
using System;
using UnityEngine;

namespace Data.Common
{
    [System.Serializable]
    public class DLineBase
    {
        public int type;//开放图形 封闭图形
        public string par_string;//图形参数字符串

        public DLineBase() { }

        public int GetLineType()
        {
            return type;
        }

        public string GetLineParString()
        {
            return par_string;
        }

        /// <summary>
        /// 改变图案类型
        /// </summary>
        public virtual bool ChangeLineType(EnumLineType t)
        {
            // Returns false with no change when the type is the same; subclasses add range checks
            // and string updates.
            if (type == (int)t) return false;

            type = (int)t;
            return true;
        }
        public bool ChangeParString(string par)
        {
            // Compares by string content, so an identical string returns false.
            if (par_string == par) return false;
            par_string = par;
            return true;
        }
        public virtual void MirrorX(int center)
        {

        }
        public virtual void MirrorY(int center)
        {

        }
        public virtual void Rotate(Vector2 c, int angle)
        {

        }

    }

}
