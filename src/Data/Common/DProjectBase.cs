/*
 * A DBase subclass that adds only an integer type field, defaulting to 3.
 */
using System;
using UnityEngine;
using Data.Common;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

namespace Data.Common
{
    [Serializable]
    public class DProjectBase:DBase
    {
        //迁移之后项目状态
        public int type = 3;//默认使用上一代自定义图案类型

        public DProjectBase() { }
    }
}
