using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlaneTests
{
    // A panel's outline is widened by offsetting its path: each corner moves to where the two
    // shifted edges meet, so the strip keeps its width around the corner.
    [Fact]
    public void OffsetPathKeepsTheWidthAroundACorner()
    {
        var path = new List<Vector2> { new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10) };
        List<Vector2> r = BLL.Path.GetOffsetPath(path, 2, 1);
        Assert.Equal(3, r.Count);
        Assert.True(Vector2.Distance(new Vector2(0, 2), r[0]) < 0.01f, r[0].ToString());
        Assert.True(Vector2.Distance(new Vector2(8, 2), r[1]) < 0.01f, r[1].ToString());
        Assert.True(Vector2.Distance(new Vector2(8, 10), r[2]) < 0.01f, r[2].ToString());
    }

    [Fact]
    public void OffsetPathOfASinglePointIsEmpty()
    {
        Assert.Empty(BLL.Path.GetOffsetPath(new List<Vector2> { Vector2.one }, 2, 1));
    }
}
