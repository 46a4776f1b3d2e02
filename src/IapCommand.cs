/*
 * Debug console command that edits the saved PlayerInventory: 'unlock' records a remove_ads
 * purchase and saves the profile, 'reset' calls RemoveAllPurchase, and 'info' logs each purchase
 * as 'key: name xN'.
 */
using System;
using Zenject;
using App.Core.Purchasing;
using UnityEngine.Purchasing;
using UnityEngine;

public class IapCommand : LanvaTia.Console.DebugConsoleCommand
{
    [Inject]
    private LanvaTia.App.Core.Data.GameData _gameData;

    public override void Execute(string[] args)
    {
        // The inventory is loaded before the arguments are checked, even when no subcommand is
        // given.
        var inventory = _gameData.GetProfileData<PlayerInventory>();

        if(args.Length > 0)
        {
            if(args[0].Equals("unlock"))
            {
                // Adds one entry under the 'remove_ads' key, named REMOVE_ADS with Value 1.
                inventory.AddPurchase("remove_ads", new InventoryItem { ItemName = "REMOVE_ADS", Value = 1 } );
                _gameData.SaveProfileData();
            }
            else if(args[0].Equals("reset"))
            {
                inventory.RemoveAllPurchase();
            }
            else if(args[0].Equals("info"))
            {
                foreach(var purchase in inventory.purchases)
                {
                    Debug.Log(purchase.Key + ": " + purchase.Value.ItemName + " x" + purchase.Value.Value);
                }
            }
        }
    }

    public override string HelpInfo()
    {
        return "Use to handle IAP in-game\n'iap.unlock' to unlock all the iap item\n'iap.reset' to remove all buyed iap item\n'iap.info' to view current iap had been buyed";
    }
}
