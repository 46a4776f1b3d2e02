// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity). The game only imports the namespace; nothing
// of it is called.
namespace Facebook.Unity
{
    public static partial class FB
    {
    }
}
