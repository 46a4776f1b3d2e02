/*
 * Sends the PlayMaker event MONOBEHAVIOUR_START to the first FSM on this object when Unity calls
 * Start.
 */
using UnityEngine;

namespace LanvaTia.Utilities {
    [RequireComponent(typeof(PlayMakerFSM))]
    public class FSMEventGeneratorMonoBehaviorStart : MonoBehaviour {
        void Start() {
            GetComponent<PlayMakerFSM>().SendEvent("MONOBEHAVIOUR_START");
        }
    }
}
