/*
 * A window for picking a bid rank, which reports the choice through SelectTypeCallback. It tracks
 * open, close and tooltip events under its window name. AllowBackKey returns false, so the back
 * key does not dismiss it.
 */
using UnityEngine;
using System;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.Widget;
using Zenject;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.App.Core.Event;

public class SelectRankLayer : UIWindowAnimation
{
	private const int RankSelectionEventKey = 1785190918;
	private const int RankSelectionCloseEventKey = -80951248;
	private const int RankSelectionTooltipShowEventKey = 67847718;

	public Action<Bid.Rank> SelectTypeCallback;
	public UIWindow tooltipLayer;
	

	[Inject]
	UIScreenManager uiManager;
	[Inject]
	GameEventManager gameEventManager;

	private string windowName = "rank_selection_dialog";

	public override void PresentComplete()
	{
		gameEventManager.Track(RankSelectionEventKey, windowName);
		base.PresentComplete();
	}

	public override bool AllowBackKey()
	{
		return false;
	}

	public override void Close()
	{
		gameEventManager.Track(RankSelectionCloseEventKey, windowName);
		base.Close();
	}

	public void OnSelectType(int type)
	{
		if (SelectTypeCallback != null)
		{
			// The int from the UI is cast to Bid.Rank without a range check. The callback is
			// optional, and the window closes either way.
			SelectTypeCallback((Bid.Rank)type);
		}
		Close();
	}

	public void ShowToolTip()
	{
		gameEventManager.Track(RankSelectionTooltipShowEventKey, windowName);
		// The tooltip opens as a separate window through the screen manager.
		uiManager.PresentWindow(tooltipLayer);
	}

	public void HideToolTip()
	{
		
	}
}
