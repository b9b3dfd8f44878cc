using UnityEngine;
using VideoRecord;
using Xunit;

public class RecordTests
{
    [Fact]
    public void AnimationCurvesMapTheirPresetOntoTheGivenTimesAndValues()
    {
        var ani = new AniTranSinge(Vector3.zero);
        ani.AddZoomXYZ(CurveType.e_zoom_tanxing, 0f, 0.5f, Vector3.zero, Vector3.one);
        ani.AddMoveY(CurveType.e_line, 0.2f, 0.6f, 2f, 0f);

        float rx = 5f, ry = 6f, rz = 7f;
        Vector3 zoom = Vector3.zero, pos = new Vector3(3f, 9f, 4f);
        ani.Get(0f, ref rx, ref ry, ref rz, ref zoom, ref pos);
        Assert.Equal(Vector3.zero, zoom);
        Assert.Equal(new Vector3(3f, 2f, 4f), pos); // only Y has a move curve; before it starts, its start value
        Assert.Equal((5f, 6f, 7f), (rx, ry, rz)); // no rotation curve: the caller's values stay

        // The elastic zoom overshoots to 1.2 at 78 % of its span, then settles at 1.
        ani.Get(0.5f * 0.78f, ref rx, ref ry, ref rz, ref zoom, ref pos);
        Assert.Equal(1.2f, zoom.x, 3);
        ani.Get(0.4f, ref rx, ref ry, ref rz, ref zoom, ref pos);
        Assert.Equal(1f, pos.y, 3); // half way through the move
        ani.Get(1f, ref rx, ref ry, ref rz, ref zoom, ref pos);
        Assert.Equal(Vector3.one, zoom);
        Assert.Equal(0f, pos.y);
    }

    // A preset with tangents keeps its shape when stretched: a speed-up move over 2 s by 100 units
    // is the 0..1 curve scaled, at every fraction of its time.
    [Fact]
    public void APresetKeepsItsShapeOverAnyTimeAndValueSpan()
    {
        var ani = new AniTranSinge(Vector3.zero);
        ani.AddMoveX(CurveType.e_jiasu, 0f, 2f, 0f, 100f);
        ani.AddMoveY(CurveType.e_jiasu, 0f, 1f, 0f, 1f);
        float rx = 0f, ry = 0f, rz = 0f;
        Vector3 zoom = Vector3.one, pos = Vector3.zero;
        foreach (float f in new[] { 0.25f, 0.5f, 0.75f })
        {
            ani.Get(2f * f, ref rx, ref ry, ref rz, ref zoom, ref pos);
            float x = pos.x;
            ani.Get(f, ref rx, ref ry, ref rz, ref zoom, ref pos);
            Assert.Equal(100f * pos.y, x, 2);
        }
    }

    [Fact]
    public void OutputSizeFollowsRatioAndZoomAndOnlyCustomTakesAWidth()
    {
        var r = new RecordResolutionyData();
        Assert.False(r.SetWidth(1000)); // not custom: the size comes from the ratio
        Assert.True(r.SetRecordResolutionyBLType(RecordResolutionyBLType.e_3_4));
        Assert.True(r.SetResolutionyZoom(0.5f));
        Assert.Equal((720, 960), (r.width, r.height));
        Assert.False(r.CheckIsReset());

        Assert.True(r.SetRecordResolutionyBLType(RecordResolutionyBLType.e_custom));
        Assert.True(r.SetWidth(10000));
        Assert.Equal(3840, r.width); // clamped to 192..3840
        Assert.Equal(960, r.height); // the last size is kept for the other side

        r.Reset();
        Assert.True(r.CheckIsReset());
        Assert.Equal((1920, 1080), (r.width, r.height));
    }
}
