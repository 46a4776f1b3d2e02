using System;

namespace LanvaTia.App.Core.Data
{
    /// <summary>
    /// Global data that always comes from the manifest and is never written to the data folder.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class DontSaveAttribute : Attribute
    {
    }
}
