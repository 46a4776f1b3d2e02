/*
 * Finishes its state as soon as it is entered; OnSetup does nothing.
 */
using UnityEngine;
using LanvaTia.App.Core.ScreenManagement;

public class SetupAction : BaseGameAction
{

	public SetupAction ()
	{
	}

	public override void OnSetup ()
	{
	}

	public override void OnStateEnter ()
	{
		FinishState ();
	}
}
