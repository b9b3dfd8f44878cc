/*
 * GetMaps splits key=value pairs on commas; a repeated key keeps its first value.
 */
using Xunit;

public class StringHelperTests
{
    [Fact]
    public void GetMapsKeepsFirstValueAndSkipsPiecesWithoutValue()
    {
        var maps = StringHelper.GetMaps("a=1,b=2,a=3,c");
        Assert.Equal(2, maps.Count);
        Assert.Equal("1", maps["a"]);
        Assert.Equal("2", maps["b"]);
        Assert.False(maps.ContainsKey("c"));
    }
}
