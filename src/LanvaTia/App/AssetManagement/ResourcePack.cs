using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LanvaTia.App.AssetManagement
{
    /// <summary>
    /// A named set of resources kept in a downloaded bundle and handed out by ResourceLoader.
    /// </summary>
    [CreateAssetMenu(fileName = "ResourcePack", menuName = "Configuration/ResourcePack")]
    public class ResourcePack : ScriptableObject
    {
        [SerializeField]
        private List<Object> m_Resources = new List<Object>();

        public List<T> GetResourcesOfType<T>() where T : Object
        {
            return m_Resources.OfType<T>().ToList();
        }
    }
}
