using UnityEngine;

namespace Jalnodor.Libraries.DarkMatter.Nucleus.Hive
{
    /// <summary>
    /// The object the hive and its drones run their coroutines on; it lives across scene loads.
    /// </summary>
    public class HiveRunner : MonoBehaviour
    {
    }
}
