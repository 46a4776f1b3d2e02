// Stand-in for UnityEngine.Assertions.Assert. The game only imports the namespace; nothing of it is called.

namespace UnityEngine.Assertions
{
    public static partial class Assert
    {
    }
}
