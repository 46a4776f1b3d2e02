using UnityEngine;
using Zenject;

namespace LanvaTia.App.Core
{
    public class Level : MonoBehaviour
    {
        [SerializeField]
        [Inject]
        private LevelManager m_LevelManager;

        // Use this for initialization
        void Start()
        {
            // Reports itself on Start, so m_LevelManager must be injected by then.
            m_LevelManager.LevelLoaded(this);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
