/*
 * Holds a jigsaw setting: an integer type where zero means no jigsaw, a free-form parameter
 * string, and an optional gap product that is created on first write. The ID collection and
 * replacement overrides run the base behaviour first and then forward to the gap product when it
 * exists. The setters report whether anything changed, so callers can tell a real update from a
 * repeated one.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.Common;

namespace Data.House.Client
{
    public class CJigsaw : DBase
    {
       /// <summary>
       /// Jigsaw type; CheckIsJigsaw treats zero as no jigsaw and any other value, including
       /// negatives, as a jigsaw.
       /// </summary>
       public int t = 0;
       public DProduct p = null;
       public string par = "";
       public CJigsaw()
       {

       }
       public override void GetTextureIDs(ref List<long> ids)
       {
           base.GetTextureIDs(ref ids);
           if (p != null)
           {
               p.GetTextureIDs(ref ids);
           }
       }
       public override void GetComponentIDs(ref List<long> ids)
       {
           base.GetComponentIDs(ref ids);
           if (p != null)
           {
               p.GetComponentIDs(ref ids);
           }
       }
       public override void ReplaceID(long oldid, long newid)
       {
           base.ReplaceID(oldid, newid);
           if (p != null)
           {
               p.ReplaceID(oldid, newid);
           }
       }
       /// <summary>
       /// Lazily creates the gap product, and every gap setter below goes through here, so after
       /// one write the field stays non-null unless DProduct.Create yields null.
       /// </summary>
       public DProduct GetCreateDProduct()
       {
           if (p == null)
           {
               p = DProduct.Create();
           }
           return p;
       }
       public bool CheckIsJigsaw()
       {
           if (t != 0)
           {
               return true;
           }
           return false;
       }
       public int GetJigsawType()
       {
           return t;
       }
       public string GetJigsawPar()
       {
           return par;
       }
       /// <summary>
       /// The read-only getters return null or an empty string instead of creating the gap product,
       /// so reading never changes the object.
       /// </summary>
       public long? GetGapProductTextureID()
       {
           if (p == null)
           {
               return null;
           }
           return p.GetProductTextureID();
       }
       public string GetGapProductMaterialName()
       {
           if (p == null)
           {
               return string.Empty;
           }
           return p.GetProductMaterialName();
       }
       /// <summary>
       /// Returns true only when the stored type actually changes: setting 3 on a type of 0 returns
       /// true, and setting 3 again returns false.
       /// </summary>
       public bool SetJigsawType(int v)
       {
           if (t == v)
           {
               return false;
           }
           t = v;
           return true;
       }
       public bool SetJigsawPar(string s)
       {
           if (par == s)
           {
               return false;
           }
           par = s;
           return true;
       }
       public bool SetGapProduct(long p_id, string mat_name)
       {
           // This local shadows the field but holds the same object, because GetCreateDProduct
           // assigns the field before returning it.
           DProduct p = GetCreateDProduct();
           if (p == null)
           {
               return false;
           }
           return p.SetSProduct(p_id, mat_name);
       }
       public bool SetGapTextureID(long tid)
       {
           DProduct p = GetCreateDProduct();
           if (p == null)
           {
               return false;
           }
           return p.SetTextureID(tid);
       }
       public bool SetGapMaterialName(string mat_name)
       {
           DProduct p = GetCreateDProduct();
           if (p == null)
           {
               return false;
           }
           return p.SetMaterialName(mat_name);
       }
    }
    
}
