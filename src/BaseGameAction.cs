/*
 * Base for PlayMaker state actions that drive a card game. On entry it fetches the game manager
 * from a global FSM variable, pauses the game and calls the subclass hook. FinishState later
 * unsubscribes, runs the finish hook and unpauses. Subclasses wait for game events, call
 * FinishState, and can route the local player's input request through RequiredInput.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using LanvaTia.TrickBasedCardGame;

public class BaseGameAction : FsmStateAction
{
    CardGameManager _game;

    LanvaTia.TrickBasedCardGame.TrickPlayer.InputType _requiredInputType;

    Action _onRequiredInput;

    public CardGameManager Game { get { return _game; } }

    /// <summary>
    /// The local player is always the first entry of Players.
    /// </summary>
    public TrickPlayer LocalPlayer { get { return _game.Players[0]; } }

    public void Setup(CardGameManager game)
    {
        _game = game;
        OnSetup();
    }

    public override void OnEnter()
    {
        try
        {
            var game = (CardGameManager)HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmObject("GameMgr").Value;
            // Setup, and so OnSetup, runs again only when the global manager is a different
            // instance from the cached one.
            if (!object.ReferenceEquals(game, _game))
            {
                Setup(game);
            }
            Game.Pause();
            OnStateEnter();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void FinishState()
    {
        LocalPlayer.onInputRequired -= LocalInputRequired;
        OnStateFinish();
        _game.Unpause();
    }

    /// <summary>
    /// Give the local player a change to provide input before returning the finish.
    /// </summary>
    public void RequiredInput(TrickPlayer.InputType inputType, Action onRequiredInput)
    {
        // Only one request is held at a time, because a later call overwrites the stored type and
        // callback.
        LocalPlayer.onInputRequired += LocalInputRequired;
        _requiredInputType = inputType;
        _onRequiredInput = onRequiredInput;
    }

    void LocalInputRequired(TrickPlayer.InputType inputType)
    {
        // Requests of other types are ignored and the handler stays subscribed. When the matching
        // one arrives, it removes itself, so the callback fires once.
        if (inputType == _requiredInputType)
        {
            LocalPlayer.onInputRequired -= LocalInputRequired;
            if (_onRequiredInput != null)
            {
                _onRequiredInput();
            }
        }
    }

    #region virtual methods

    public virtual void OnSetup()
    {

    }

    public virtual void OnStateEnter()
    {

    }

    public virtual void OnStateFinish()
    {

    }
    #endregion
}
