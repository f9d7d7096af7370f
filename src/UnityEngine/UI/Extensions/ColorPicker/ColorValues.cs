/*
 * Names the RGBA channels and HSV components a color picker value can address.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.ColorPicker
{
    public enum ColorValues
    {
        R,
        G,
        B,
        A,
        Hue,
        Saturation,
        Value
    }
}
