using UnityEngine;
using Xunit;

public class AspectRatioTests
{
    [Theory]
    [InlineData(720, 1280, 9, 16)]
    [InlineData(768, 1024, 3, 4)]
    [InlineData(480, 800, 3, 5)]
    [InlineData(800, 1280, 5, 8)]
    [InlineData(640, 960, 2, 3)]
    public void ScreenSizesGiveTheRatiosTheLayoutsCheck(int width, int height, float x, float y)
    {
        Assert.Equal(new Vector2(x, y), AspectRatio.GetAspectRatio(width, height));
        Assert.Equal(new Vector2(x, y), AspectRatio.GetAspectRatio(new Vector2(width, height)));
    }
}
