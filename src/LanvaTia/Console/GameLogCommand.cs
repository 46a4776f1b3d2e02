/*
 * Debug console command that emails the current game log: it reads the CardGameManager from
 * PlayMaker's 'GameMgr' global, URL-escapes a fixed subject and the log text, and opens a mailto
 * link so the device's mail client drafts the message.
 */
using System;
using UnityEngine;
using Zenject;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using LanvaTia.TrickBasedCardGame;

namespace LanvaTia.Console
{
    public class GameLogCommand : DebugConsoleCommand
    {
        public override void Execute(string[] args)
        {
            // Depends on the PlayMaker global "GameMgr" holding a CardGameManager; otherwise
            // cardGameManager is null and the next lines throw.
            CardGameManager cardGameManager = HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmObject("GameMgr").Value as CardGameManager;
            
            string emailAddress = "qa-team@studio.example";
            string subject = WWW.EscapeURL("Debug Game Log");
            // Escaping stops characters in the log such as '&' or '?' from breaking the mailto
            // query.
            string body = WWW.EscapeURL(cardGameManager.GameLog.PrintLog());
            Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", emailAddress, subject, body));
        }

        public override string HelpInfo()
        {
            return "GameLogCommand";
        }
    }
}
