namespace MeltaNix
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// Types out the text of the UILabel on the same object, a few letters a frame.
    /// </summary>
    public class TextEffect : MonoBehaviour
    {
        public int lettersPerFrame = 2;

        /// <summary>
        /// Starts typing the label's current text; with showAll it is shown whole at once.
        /// </summary>
        public void PlayEffText(bool showAll)
        {
            StopAllCoroutines();
            if (!showAll)
            {
                StartCoroutine(TypeText(GetComponent<UILabel>()));
            }
        }

        private IEnumerator TypeText(UILabel label)
        {
            string text = label.text;
            for (int shown = 0; shown < text.Length; shown += lettersPerFrame)
            {
                label.text = text.Substring(0, shown);
                yield return null;
            }
            label.text = text;
        }
    }
}
