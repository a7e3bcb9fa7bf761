/*
 * Tints the attached GUITexture with a new random color about every tenth of a second, each
 * channel drawn between 0.1 and 0.9.
 */
using UnityEngine;

public class ColorFlicker : MonoBehaviour
{

    private GUITexture me;
    private float count = 0;
    // Use this for initialization
    void Start()
    {
        me = gameObject.GetComponent<GUITexture>();
    }

    // Update is called once per frame
    void Update()
    {
        if (me != null)
        {
            count += Time.deltaTime;
            if (count > 0.1f)
            {
                // The timer resets to zero rather than subtracting 0.1, so any time past the
                // threshold is dropped.
                count = 0;

                me.color =
                    new Color(Random.Range(0.1f, 0.9f), Random.Range(0.1f, 0.9f), Random.Range(0.1f, 0.9f));
            }
        }
    }
}
