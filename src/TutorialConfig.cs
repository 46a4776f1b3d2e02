/*
 * Holds the ordered list of tutorial step data.
 */
using System.Collections.Generic;
using UnityEngine;
using LanvaTia.App.Core.Data;

[DontSave, Manifest]
public class TutorialConfig : IGlobalData
{
	public List<TutorialData> stepDetail = new List<TutorialData> ();
}
