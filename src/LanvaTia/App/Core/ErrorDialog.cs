using UnityEngine;
using UnityEngine.UI;

namespace LanvaTia.App.Core
{
    public delegate void ErrorDialogRetryDelegate();

    /// <summary>
    /// A dialog with a message and one button, whose label is the button's text.
    /// </summary>
    public class ErrorDialog : MonoBehaviour
    {
        public Text errorText;

        public Button retryButton;
    }
}
