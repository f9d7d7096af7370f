/*
 * Holds two Inspector flags, WrapTop and WrapBottom, and no behaviour of its own.
 */
using UnityEngine;

public class AdjustForX : MonoBehaviour
{
    public bool WrapTop;
    public bool WrapBottom;
}
