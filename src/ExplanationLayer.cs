/*
 * Shows a win or loss explanation built from a localized format string, and calls an optional
 * callback once the window closes.
 */
using UnityEngine;
using System;
using LanvaTia.App.Localization;
using Zenject;
using TMPro;

public class ExplanationLayer : UIWindowAnimation
{
	public TextMeshProUGUI _content;
	[Inject][HideInInspector]
	public LocalizationManager localization;
	public Action OnCloseCallback;

	public void UpdateData( bool isWin ,int tricks)
	{
		string content = isWin == true ? localization.GetString(-1066951653) : localization.GetString(-973851286);
		// The tricks count fills any {0} placeholder in the chosen localized text.
		_content.text = string.Format(content, tricks);
	}

	public override void Close()
	{
		base.Close();
		if( OnCloseCallback != null)
		{
			OnCloseCallback();
		}
	}
}
