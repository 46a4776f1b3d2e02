// Stand-in for Battlehub's Runtime Save Load (namespace Battlehub.RTSaveLoad2). The game only imports the namespace;
// nothing of it is called, so it holds no public type.
namespace Battlehub.RTSaveLoad2
{
    internal static partial class NamespaceOnly
    {
    }
}
