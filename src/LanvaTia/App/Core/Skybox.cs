/*
 * Once, in Start, passes its material to LevelManager as the skybox, if a LevelManager is present.
 */
using UnityEngine;
using Zenject;

namespace LanvaTia.App.Core
{
    public class Skybox : MonoBehaviour
    {
        [SerializeField][Inject]
        private LevelManager m_LevelManager;

        [SerializeField]
        private Material m_Material;

        void Start()
        {
            if (m_LevelManager != null)
            {
                m_LevelManager.SetSkyBox(m_Material);
            }
        }
    }
}
