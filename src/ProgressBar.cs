/*
 * Draws a fill bar by scaling the foreground sprite's x to a value clamped to 0..1, and moves an
 * optional thumb to that local x.
 */
using UnityEngine;
using MeltaNix;

public class ProgressBar : MonoBehaviour
{
    #region Public Members
    public SpriteRenderer back;
    public SpriteRenderer fore;
    public SpriteRenderer thumb;
    #endregion

    #region  Private Members
    private float Value = 0;
    #endregion

    #region Feat Members
    Vector3 temp = Vector3.zero;

    public float value
    {
        get { return Value; }
        set
        {
            Value = value;
            // Example: setting 1.4 stores 1, giving full x scale and the thumb at local x 1;
            // setting -0.2 stores 0.
            if (Value > 1) Value = 1;
            else if (Value < 0) Value = 0;
            temp.x = Value;
            temp.y = 1;
            temp.z = 1;
            fore.transform.localScale = temp;
            if (thumb != null)
            {
                temp.x = Value;
                temp.y = 0;
                temp.z = 0;
                thumb.transform.localPosition = temp;
            }
        }
    }
    #endregion
}
