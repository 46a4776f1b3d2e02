using System.IO;
using System.Text;
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Collects the AI's decision log; AddLogAndSave writes what was collected to the data folder
    /// and starts afresh.
    /// </summary>
    public static class TestLogManager
    {
        public static StringBuilder builder = new StringBuilder();

        public static void AddLog(string log)
        {
            builder.Append(log);
        }

        public static void AddLogAndSave(string log)
        {
            AddLog(log + "\n");
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "TestLog.txt"), builder.ToString());
            builder.Clear();
        }
    }
}
