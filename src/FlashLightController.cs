/*
 * Sets the light's color to the FlashColor entry at the given index; an index past the end throws
 * IndexOutOfRangeException.
 */
using UnityEngine;

public class FlashLightController : MonoBehaviour
{
    public Light FlashLight;

    public Color[] FlashColor;

    public void SetColor(byte indexColor)
    {
        FlashLight.color = FlashColor[indexColor];
    }
}
