/*
 * Empty data class deriving from DataBase rather than DataDrawer.
 */
using Data.Common;
using Newtonsoft.Json;
using UnityEngine;

namespace Custom.Data.Drawer
{
    public class DataDrawerCeHouBan : DataBase
    {
    }
}
