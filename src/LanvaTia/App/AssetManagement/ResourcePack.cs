using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LanvaTia.App.AssetManagement
{
    /// <summary>
    /// A named set of assets loaded together from a bundle.
    /// </summary>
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
