/*
 * Estimates how many text lines fit in a label's height.
 */
using UnityEngine;

public static class UILableExtension 
{
    public static int Lines(this UILabel label)
    {
        if(null == label)
        {
            return 0;
        }
        // n lines take n * fontSize + (n - 1) * spacingY, so adding one spacing divides evenly:
        // height 68, font 20, spacing 4 gives 72 / 24 = 3.
        float lines = (label.height + label.spacingY) / (float)(label.fontSize + label.spacingY);

        return (int)Mathf.RoundToInt(lines);
    }
}
