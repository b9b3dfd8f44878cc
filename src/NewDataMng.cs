/*
 * Lets a manager hold one data record and puts that record's JSON at the front of its cache key.
 */
using ZalreRen;
using UnityEngine;
using Data.Common;

public class NewDataMng : NewMngBase
{
    DBase data;
    public void SetDataRef(DBase data)
    {
        this.data = data;
    }

    /// <summary>
    /// Returns null when no data is set or when the stored record is not a T.
    /// </summary>
    public T GetDataRef<T>() where T : DBase
    {
        return data as T;
    }

    /// <summary>
    /// With data the key is the JSON text, then "_", then the base key. With null data it is just
    /// the base key.
    /// </summary>
    protected override string ToKey()
    {
        string key = "";
        if (data != null)
        {
            key += JsonHelper.ConvertJson(data)+"_";
        }
        key += base.ToKey();
        return key;
    }
}
