/*
 * Empty subclass of DataBase that adds no fields or methods.
 */
using UnityEngine;

namespace Custom.Data
{
    public class DataMeshBase : DataBase
    {
    }
}
