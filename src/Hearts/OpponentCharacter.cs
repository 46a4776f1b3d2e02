/*
 * Plain data for an opponent: ids, pack name, localization group and key, and a level starting at
 * 0.
 */
using UnityEngine;
namespace Hearts
{
    public class OpponentCharacter
    {
        public string id;
        public string name;
        public string packName;
        public string localizeGroup;
        public string localizeKey;
        public int level = 0;
    }
}
