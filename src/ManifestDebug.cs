/*
 * Inspector setting that picks Local or Server as the manifest load location; Local is the
 * default.
 */
using UnityEngine;

public class ManifestDebug : MonoBehaviour
{
    public enum ManifestLoadLocation
    {
        Local,
        Server
    }

    public ManifestLoadLocation loadLocation = ManifestLoadLocation.Local;
}
