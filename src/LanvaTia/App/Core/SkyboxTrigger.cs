/*
 * Every time any collider enters this trigger, sets LevelManager's skybox to m_Skybox; colliders
 * are not filtered.
 */
using UnityEngine;
using Zenject;

namespace LanvaTia.App.Core
{
    public class SkyboxTrigger : MonoBehaviour
    {
        [Inject]
        private LevelManager m_LevelManager;

        [SerializeField]
        private Material m_Skybox;

        void OnTriggerEnter(Collider other)
        {
            m_LevelManager.SetSkyBox(m_Skybox);
        }
    }
}
