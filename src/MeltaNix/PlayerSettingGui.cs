namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The player settings screen: its slider sets the aiming sensitivity.
    /// </summary>
    public class PlayerSettingGui : MonoBehaviour
    {
        public UISlider sliderSensitivity;

        public void Init()
        {
            sliderSensitivity.sliderValue = GameController.instance.GetValueSliderSen();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The slider's change message.
        /// </summary>
        private void OnSliderChange(float value)
        {
            GameController.instance.SetSensitivity(value);
        }
    }
}
