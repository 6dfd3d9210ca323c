/*
 * Attribute carrying a min, a max and an optional label for a property drawer to use on a field.
 */
using UnityEngine;

public class MyRangeAttribute : PropertyAttribute
{
    public float min;
    public float max;
    public string label;
    public MyRangeAttribute(float min, float max, string label="")
    {
        this.min = min; this.max = max;
        this.label=label;
    }
}
