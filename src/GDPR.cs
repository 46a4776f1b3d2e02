/*
 * Keeps a single consent flag in PlayerPrefs: IsCompliance is true only when the stored int is 1
 * (default 0), and Accept stores 1, saves, then raises OnCompliance.
 */
using Hearts.AI;
using Hearts.Config;
using UnityEngine;
using UnityEngine.UI;
using LanvaTia.App.Core.Data;
public class GDPR
{
    public delegate void EventCallback();
    private const string GDPR_COMPLIANCE = "GDPR_COMPLIANCE";
    public static EventCallback OnCompliance;
    public static bool IsCompliance() {
        return PlayerPrefs.GetInt(GDPR_COMPLIANCE, 0) == 1;
    }
    public static void Accept() {
        PlayerPrefs.SetInt(GDPR_COMPLIANCE, 1);
        PlayerPrefs.Save();
        if (OnCompliance != null) {
            OnCompliance();
        }
    }
}
