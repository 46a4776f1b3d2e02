using System;
using System.Collections;
using UnityEngine;
using Zenject;
using Jalnodor.Libraries.DarkMatter;
using Jalnodor.Libraries.DarkMatter.Nucleus.Hive;

namespace LanvaTia.App.Core.Data
{
    /// <summary>
    /// Bootstrap node that loads the saved global and profile data into GameData, once the
    /// manifest's prototype values are in.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(menuName = "Managers/Bootstrapping/GameDataLoading", fileName = "GameDataLoadingNode")]
    public class GameDataLoadingNode : HiveDrone
    {
        [Inject]
        private GameData _gameData;

        [NonSerialized]
        private float m_Progress;

        public override float processProgress
        {
            get { return m_Progress; }
        }

        public override IEnumerator ProcessNode(bool isRetry)
        {
            _gameData.LoadGlobalData();
            _gameData.LoadProfileData();
            m_Progress = 1f;
            yield break;
        }

        public override Type[] typeDependencies
        {
            get { return new Type[] { typeof(GameServiceNode) }; }
        }
    }
}
