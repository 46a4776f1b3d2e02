using UnityEngine;
using UnityEngine.Scripting;

using PlayMaker.ConditionalExpression;

namespace LanvaTia.App.Core
{
    [Preserve]
    // Classes added to this class will be preserved by the IL2CPP build and will have forced serialization of their fields
    public class IL2CPPDependancyCollector
    {
#pragma warning disable 0414
        /// <summary>
        /// Nothing here calls this. It exists so the linker keeps ConditionalExpression, its
        /// constructor and OnEnter in IL2CPP builds.
        /// </summary>
        [Preserve]
        private void Preserved()
        {
            ConditionalExpression loConditionalExpression = new ConditionalExpression(); loConditionalExpression.OnEnter(); 
        }
#pragma warning restore 0414
    }
}
