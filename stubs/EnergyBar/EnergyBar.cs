// Stand-in for the Energy Bar Toolkit's bar: it keeps the fraction that it shows.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public float ValueF { get; private set; }

    public void SetValueF(float fraction) { ValueF = fraction; }
}
