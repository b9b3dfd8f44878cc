/*
 * Describes one browsable entry, either a ready texture in zalrerenTex or a component record in
 * basicCom that BrowseItemCtrl loads itself.
 */
using ZalreRen;
using BelraDor;
public class BrowseMode
{
    public ZalrerenTexture2D zalrerenTex;
    public bool allowDownload { get; set; }
    public BasicComponent basicCom { get; set; }
    public BrowseMode()
    {
    }

    public BrowseMode(ZalrerenTexture2D _zalrerenTex)
    {
        this.zalrerenTex = _zalrerenTex;
    }

    public BrowseMode(BasicComponent basicCom, bool canDownload = false) { 
        this.basicCom = basicCom;
    }
}
