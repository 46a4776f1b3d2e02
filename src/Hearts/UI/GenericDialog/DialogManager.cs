using System;
using UnityEngine.UI;
using Zenject;
using LanvaTia.App.Core;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.Widget;

namespace Hearts.UI.GenericDialog
{
    /// <summary>
    /// Presents one-button dialogs; the button removes the dialog and then runs its action.
    /// </summary>
    public class DialogManager : AbstractGameSystem
    {
        [Inject]
        GlobalWindowManager m_GlobalWindowManager;

        [Inject]
        UIScreenManager m_UIScreenManager;

        DialogCreator m_Creator;

        public DialogCreator GetCreator()
        {
            if (m_Creator == null)
            {
                m_Creator = new DialogCreator(m_GlobalWindowManager);
            }
            return m_Creator;
        }

        public void ShowErrorDialog(string message, Action onRetry, string buttonLabel)
        {
            ShowMessageDialog(message, onRetry, buttonLabel, true);
        }

        /// <summary>
        /// The window stack does not tell modal windows apart, so isModal changes nothing.
        /// </summary>
        public void ShowMessageDialog(string message, Action onButton, string buttonLabel, bool isModal)
        {
            UIWindow window = GetCreator().Create();
            ErrorDialog dialog = window.GetComponent<ErrorDialog>();
            dialog.errorText.text = message;
            dialog.retryButton.GetComponentInChildren<Text>().text = buttonLabel;
            dialog.retryButton.onClick.AddListener(() =>
            {
                window.Remove();
                onButton();
            });
            m_UIScreenManager.PresentWindow(window);
        }
    }
}
