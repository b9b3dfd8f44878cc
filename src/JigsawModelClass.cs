/*
 * Holds a CMeshBusiness; the constructor that takes one also sets type to 5.
 */
using Data.House.Client;
using UnityEngine;

public class JigsawModelClass : Data.Common.DProjectBase
{
    public CMeshBusiness mb;
    public JigsawModelClass()
    {
    }
    public JigsawModelClass(CMeshBusiness mb)
    {
        this.mb = mb;
        type = 5;
    }
}
