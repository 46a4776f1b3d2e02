using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LanvaTia.App.Core.ScreenManagement;

namespace Host
{
    /// <summary>
    /// Tells what the screen shows: windows as they are presented and removed, and the texts of
    /// the visible objects (a button that can't be pressed marked off). An object is visible when it
    /// is active, not scaled to nothing, not held in a container of unpresented windows, and under no
    /// CanvasGroup faded out.
    /// </summary>
    public class ScreenPrinter
    {
        readonly TextWriter m_Output;
        List<string> m_Windows = new List<string>();
        List<string> m_Texts = new List<string>();
        List<string> m_PrintedTexts = new List<string>();

        public ScreenPrinter(TextWriter output)
        {
            m_Output = output;
        }

        public IList<string> Windows { get { return m_Windows; } }

        public IList<string> Texts { get { return m_Texts; } }

        /// <summary>Looks at the screen after a frame; true when it changed.</summary>
        public bool Update()
        {
            UIWindowStack stack = Object.FindObjectOfType<UIWindowStack>();
            List<string> windows = new List<string>();
            if (stack != null)
            {
                foreach (Transform child in stack.transform) windows.Add(child.name);
            }
            foreach (string w in m_Windows.Except(windows)) m_Output.WriteLine("[screen] window removed: " + w);
            foreach (string w in windows.Except(m_Windows)) m_Output.WriteLine("[screen] window presented: " + w);

            List<string> texts = new List<string>();
            foreach (GameObject go in VisibleObjects())
            {
                Text text = go.GetComponent<Text>();
                TMP_Text tmp = go.GetComponent<TMP_Text>();
                string shown = text != null ? text.text : tmp != null ? tmp.text : null;
                if (!string.IsNullOrEmpty(shown)) texts.Add(Path(go) + ": " + shown + (IsOff(go) ? " (off)" : string.Empty));
            }
            bool changed = !windows.SequenceEqual(m_Windows) || !texts.SequenceEqual(m_Texts);
            m_Windows = windows;
            m_Texts = texts;
            return changed;
        }

        /// <summary>Prints the visible texts, if they changed since last printed.</summary>
        public void PrintTexts()
        {
            if (m_Texts.SequenceEqual(m_PrintedTexts)) return;
            m_PrintedTexts = new List<string>(m_Texts);
            m_Output.WriteLine("[screen] shows:");
            foreach (string line in m_Texts) m_Output.WriteLine("  " + line);
        }

        public static IEnumerable<GameObject> VisibleObjects()
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                {
                    foreach (GameObject go in Visible(root)) yield return go;
                }
            }
        }

        static IEnumerable<GameObject> Visible(GameObject go)
        {
            if (!go.activeSelf || go.GetComponent<UnpresentedWindowContainer>() != null || go.transform.localScale == Vector3.zero) yield break;
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0f) yield break;
            yield return go;
            foreach (Transform child in go.transform.Cast<Transform>().ToList())
            {
                foreach (GameObject visible in Visible(child.gameObject)) yield return visible;
            }
        }

        /// <summary>True for a button that can't be pressed, or the label on one.</summary>
        public static bool IsOff(GameObject go)
        {
            Button button = go.GetComponent<Button>() ?? (go.transform.parent != null ? go.transform.parent.GetComponent<Button>() : null);
            return button != null && !button.interactable;
        }

        static string Path(GameObject go)
        {
            Transform parent = go.transform.parent;
            return parent != null && go.GetComponent<Button>() == null && parent.GetComponent<Button>() != null ? parent.name : go.name;
        }
    }
}
