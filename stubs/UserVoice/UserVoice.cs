// Stand-in for the UserVoice support SDK wrapper (LanvaTia.ThirdParty.UserVoice.UserVoice): writes to the log what
// it is asked to open instead of opening the support screen.
using UnityEngine;

namespace LanvaTia.ThirdParty.UserVoice
{
    public partial class UserVoice
    {
        private static UserVoice s_Instance;

        private bool m_Initialized;

        public static UserVoice Instance
        {
            get
            {
                if (s_Instance == null) s_Instance = new UserVoice();
                return s_Instance;
            }
        }

        public void Initialize()
        {
            if (m_Initialized) return;
            m_Initialized = true;
            Debug.Log("[UserVoice] initialized");
        }

        public void ShowUserVoice()
        {
            Debug.Log("[UserVoice] open: UserVoice support screen" + (m_Initialized ? string.Empty : " (not initialized)"));
        }
    }
}
