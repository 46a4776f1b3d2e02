/*
 * Abstract component; each subclass returns a class name string from GetHandleClassName.
 */
using UnityEngine;

namespace LanvaTia.App.Core.HandleGeneration
{
    public abstract class HandleGenerator : MonoBehaviour
    {
        public abstract string GetHandleClassName();
    }
}
