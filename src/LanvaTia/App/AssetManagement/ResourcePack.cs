using UnityEngine;

namespace LanvaTia.App.AssetManagement
{
    /// <summary>
    /// A named set of resources kept in a downloaded bundle and handed out by ResourceLoader.
    /// </summary>
    [CreateAssetMenu(fileName = "ResourcePack", menuName = "Configuration/ResourcePack")]
    public class ResourcePack : ScriptableObject
    {
    }
}
