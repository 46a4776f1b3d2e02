/*
 * PlayMaker state action that only holds an injected screen manager and defines no behavior.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.TrickBasedCardGame;
using Zenject;

public class BiddingLayerAction : FsmStateAction
{
    [Inject]
    UIScreenManager uiManager;
}
