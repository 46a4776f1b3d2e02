/*
 * Debug console command that logs the card ids in one or all players' hands. Execute reads the
 * CardGameManager from PlayMaker's 'GameMgr' global to choose seats, and PrintPlayer fetches it
 * again, so each seat is printed separately.
 */
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.TrickBasedCardGame;

using HutongGames.PlayMaker;
using UnityEngine;

namespace LanvaTia.Console
{
    internal class PrintPlayerHandCommand : DebugConsoleCommand
    {
        public override void Execute(string[] args)
        {
            CardGameManager cardGameManager = HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmObject("GameMgr").Value as CardGameManager;

            // No argument prints seat 0, 'all' prints every player by its own index, a number
            // prints that seat, and any other text prints nothing.
            if (args.Length > 0)
            {
                if (args[0].Equals("all"))
                {
                    foreach (TrickPlayer player in cardGameManager.Players)
                    {
                        PrintPlayer(player.GetIndex());
                    }
                }
                else
                {
                    int index = -1;
                    if(int.TryParse(args[0], out index))
                    {
                        PrintPlayer(index);
                    }
                }
            }
            else
            {
                PrintPlayer(0);
            }
        }

        protected void PrintPlayer(int index)
        {
            CardGameManager cardGameManager = HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmObject("GameMgr").Value as CardGameManager;

            TrickPlayer player = cardGameManager.GetPlayerAtIndex(index);
            // When GetPlayerAtIndex returns null, nothing is logged for that index.
            if (player != null)
            {
                // Logs a string like "Player 0's hand : (a)-(b)".
                string playerCardContent = string.Format("Player {0}'s hand : ", index);
                // The hand and its card list are fetched again on every pass, including for the
                // loop bound.
                for (int i = 0; i < player.GetHand().GetCards().Count; i++)
                {
                    var card = player.GetHand().GetCards()[i];
                    playerCardContent += string.Format("({0})", card.UniqueID);
                    // A hyphen goes between ids but not after the last one; an empty hand logs
                    // only the prefix with the player index.
                    if (i != player.GetHand().GetCards().Count - 1)
                    {
                        playerCardContent += "-";
                    }
                }
                Debug.Log(playerCardContent);
            }
        }

        public override string HelpInfo()
        {
            return "Print out the player current hand card\n" +
                    "'print player hand.[seat-index]' to print out specific player card\n" +
                    "'print player hand.all' to print all player's hand card"
                ;
        }
    }
}
