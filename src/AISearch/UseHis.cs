/*
 * Declares only a protected, initially empty list of long ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AISearch
{
    public class UseHis
    {
        protected List<long> his_ctrls_list = new List<long>();
    }
}
