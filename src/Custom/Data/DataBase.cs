/*
 * Empty subclass of DBase; DataMeshBase and the drawer and trellis data classes derive from it.
 */
using Data.Common;
using Newtonsoft.Json;
using UnityEngine;

namespace Custom.Data
{
    public class DataBase : DBase
    {
    }
}
