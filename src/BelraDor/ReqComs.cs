/*
 * Request wrapper; dependency starts empty rather than null when built with new.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
namespace BelraDor
{
    public class ReqComs
    {
        /// <summary>
        /// 依赖素材ID列表
        /// </summary>
        public List<long> dependency = new List<long>();
    }
}
