using LanvaTia.App.Core.HandleGeneration;

namespace LanvaTia.App.Core.Handles
{
    /// <summary>
    /// The global windows' handles, by the object names of the windows (see
    /// GlobalWindowHandleGenerator).
    /// </summary>
    public class GlobalWindowHandles : HandleCollection
    {
        public static readonly GlobalWindowHandles Instance = new GlobalWindowHandles();

        public static readonly Handle GenericDialog = new Handle("GenericDialog", "GenericDialog", Instance);
    }
}
