/*
 * Keeps a list of resource packs taken from already-loaded asset bundles, filled from a queue of
 * pack names. Callers enqueue names with PrepareResourcePack, then LoadResources drains the queue
 * through the injected AssetManager. Lookup and unload work on the loaded list by matching each
 * pack's name. The level, context and pause hooks do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LanvaTia.App.Core;
using LanvaTia.App.Core.AssetManagement;
using Zenject;

namespace LanvaTia.App.AssetManagement
{
    public class ResourceLoader : AbstractGameSystem
    {
        [Inject]
        private AssetManager m_AssetManager;

        [SerializeField]
        private List<ResourcePack> m_LoadedResourcePacks = new List<ResourcePack>();

        /// <summary>
        /// Names wait here until the next LoadResources call, even when a pack of that name is
        /// already loaded.
        /// </summary>
        private Queue<string> m_ResourcePacksToLoad = new Queue<string>();

        #region Methods
        public void PrepareResourcePack(string pathToPack)
        {
            m_ResourcePacksToLoad.Enqueue(pathToPack);
        }

        public void LoadResources()
        {
            while (m_ResourcePacksToLoad.Count > 0)
            {
                string packName = m_ResourcePacksToLoad.Dequeue();

                // A name matching an already loaded pack is skipped, so enqueuing "ui" twice loads
                // it once: the first dequeue adds the pack and the second finds it in the list.
                if (m_LoadedResourcePacks.All((x) => x.name != packName))
                {
                    ResourcePack newPack = m_AssetManager.LoadResourceFromLoadedBundles<ResourcePack>(packName);
                    // A null result is dropped, so a name with no matching resource leaves the
                    // queue without being retried.
                    if( newPack != null )
                        m_LoadedResourcePacks.Add(newPack);
                }
            }
        }
        #endregion

        #region Methods - Utility
        public ResourcePack GetResourcePack(string packName)
        {
            // A linear scan that returns the first match, or null when nothing matches.
            for (int i = 0; i < m_LoadedResourcePacks.Count; ++i)
            {
                if (m_LoadedResourcePacks[i].name == packName)
                    return m_LoadedResourcePacks[i];
            }
            return null;
        }
        #endregion

        #region Methods - Unload
        public void UnloadAllResourcePack()
        {
            // Walks backward because each call removes an entry; going forward would skip the
            // element shifted into the removed slot.
            for (int i = m_LoadedResourcePacks.Count - 1; i >= 0; --i)
            {
                UnloadResourcePack(m_LoadedResourcePacks[i]);
            }
        }

        public void UnloadResourcePack(string packName)
        {
            // FirstOrDefault yields null for an unknown name, and the overload below ignores null.
            UnloadResourcePack(m_LoadedResourcePacks.FirstOrDefault(p => p.name == packName));
        }

        public void UnloadResourcePack(ResourcePack pack)
        {
            if (pack != null)
            {
                // This only drops the pack from the list; nothing here releases the underlying
                // asset.
                m_LoadedResourcePacks.Remove(pack);
            }
        }
        #endregion

        public override void OnLevelLoaded(Level aLevel)
        {
        }

        public override void OnLevelReset(Level aLevel)
        {
        }

        public override void OnContextLoaded(Context aContext)
        {
        }

        public override void OnContextUnloaded(Context aContext)
        {
        }

        public override void OnAppPaused()
        {
        }

        public override void OnAppResumed()
        {
        }
    }
}
