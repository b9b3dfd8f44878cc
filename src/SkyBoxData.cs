/*
 * Wraps either a RenderTask or a ResultRenderSingleC behind one set of accessors, so the panorama
 * viewer can treat both kinds of render result alike. Each accessor reads rtData first and falls
 * back to rrscData. When neither is set, it returns 0, an empty string or null.
 */
using System;
using UnityEngine;
using Render;
public class SkyBoxData
{
    public BelraDor.RenderTask rtData;
   public BelraDor.ResultRenderSingleC rrscData;

    /// <summary>
    /// Leaves both fields null, so every accessor returns its empty default until a field is
    /// assigned.
    /// </summary>
    public SkyBoxData()
    {

    }
    public SkyBoxData(BelraDor.RenderTask _rtData)
    {
        rtData = _rtData;
     }
    public SkyBoxData(BelraDor.ResultRenderSingleC _rrscData)
    {
        rrscData = _rrscData;
    }

    public long GetMaterial_id
    {
        get
        {
            if (rtData != null)
            {
                return rtData.material_id;
            }
            else if (rrscData != null)
            {
                return rrscData.material_id;
            }
            else
                return 0;
        }
    }
    
    /// <summary>
    /// The two sources name their fields differently: output_file versus output here, and below
    /// name versus title and thumbnail versus thumbnail_url.
    /// </summary>
    public string output
    {
        get
        {
            if (rtData != null)
            {
                return rtData.output_file;
            }
            else if (rrscData != null)
            {
                return rrscData.output;
            }
            else
                return "";
        }
    }

    /// <summary>
    /// Returns null when neither field is set. The roaming view reads camera coordinates from the
    /// result directly, so a wrapper passed there needs a source.
    /// </summary>
    public SettingsClass GetSeting()
    {
        if (rtData != null)
        {
            return rtData.GetSeting();
        }
        else if (rrscData != null)
        {
            return rrscData.GetSeting();
        }
        return null;
    }

    public Int64 GetID
    {
        get
        {
            if (rtData != null)
            {
                return rtData.id;
            }
            else if (rrscData != null)
            {
                return rrscData.id;
            }
            else
                return 0;
        }
    }

    public string GetName
    {
        get
        {
            if (rtData != null)
            {
                return rtData.name;
            }
            else if (rrscData != null)
            {
                return rrscData.title;
            }
            else
                return "";
        }
    }

    public string GetThumbnail
    {
        get
        {
            if (rtData != null)
            {
                return rtData.thumbnail;
            }
            else if (rrscData != null)
            {
                return rrscData.thumbnail_url;
            }
            else
                return "";
        }
    }
}
