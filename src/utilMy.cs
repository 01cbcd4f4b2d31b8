using System;

public static class utilMy
{
    /// <summary>A phone, not a tablet: the screen's diagonal is under seven inches.</summary>
    public static bool isPhone(int width, int height, float dpi)
    {
        double inches = Math.Sqrt((double)width * width + (double)height * height) / dpi;
        return inches < 7.0;
    }
}
