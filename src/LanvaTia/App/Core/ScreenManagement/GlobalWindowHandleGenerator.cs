/*
 * Names GlobalWindowHandles as the handle class for the HandleGenerator base; GlobalWindowManager
 * reads that class's Instance.handles to pick out global windows.
 */
using UnityEngine;
using LanvaTia.App.Core;
using LanvaTia.App.Core.Handles;
using LanvaTia.App.Core.HandleGeneration;

namespace LanvaTia.App.Core.ScreenManagement
{
	public class GlobalWindowHandleGenerator : HandleGenerator
	{
		public override string GetHandleClassName ()
		{
			return "GlobalWindowHandles";
		}

    }

}
