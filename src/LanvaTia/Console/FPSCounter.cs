using UnityEngine;
using UnityEngine.UI;

namespace LanvaTia.Console
{
    /// <summary>
    /// Shows the frame rate in its label while on; starts as the "FPSCounter" preference says.
    /// </summary>
    public class FPSCounter : MonoBehaviour
    {
        [SerializeField]
        private Text m_Label;

        private void Start()
        {
            m_Label.gameObject.SetActive(PlayerPrefs.GetInt("FPSCounter") == 1);
        }

        private void Update()
        {
            m_Label.text = string.Format("{0:0} FPS", 1f / Time.unscaledDeltaTime);
        }

        public void TurnOn()
        {
            m_Label.gameObject.SetActive(true);
        }

        public void TurnOff()
        {
            m_Label.gameObject.SetActive(false);
        }
    }
}
