/*
 * Ends the match. It logs the end-of-game event, plays a win or lose sound based on the local
 * player's standing, then shows the match-complete window and initializes it with the game
 * manager.
 */
using System.Linq;
using UnityEngine;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.Widget;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.App.Core.Data;
using System;
using Zenject;
using LanvaTia.App.Core.Sound;
using LanvaTia.App.Core.Event;

public class EndGameAction : BaseGameAction {

    [Inject]
    GameData gameData;

    [Inject]
    UIScreenManager uiManager;

    [Inject]
    AudioManager _audio;

    [Inject]
    GameEventManager _eventManager;

    public GameView gameView;

    public UIWindow windowMatchComplete;

    public override void OnStateEnter() {
        _eventManager.Track(GameEvent.Game.End_Game, Game);

        // Players are ordered by their team's total score, highest first. The local player at
        // position 0 or 1 gets the win sound; at position 2 or later, the lose sound.
        var playersByScore = Game.Players.OrderByDescending(p => Game.RoundScore.GetTotalScore(p.Team)).ToList();

        var player = Game.Players.FirstOrDefault(p => p.GetIndex() == 0);
        var lostIndex = playersByScore.IndexOf(player);

        _audio.PlaySoundEffect((lostIndex > 1) ? AudioKeys.SFX_UI_LOSE_MATCH : AudioKeys.SFX_UI_WIN_MATCH);
        uiManager.PresentWindow(windowMatchComplete);
            
        MatchComplete matchCompleteLayer = windowMatchComplete.GetComponent<MatchComplete>();
        matchCompleteLayer.Init(gameView.GameManager);
    }

}
