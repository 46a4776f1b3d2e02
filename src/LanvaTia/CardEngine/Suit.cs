/*
 * Stores a suit's name in a serializable class, set by the constructor or assigned later.
 */
using System;
using UnityEngine;

namespace LanvaTia.CardEngine
{
[Serializable]
public class Suit{
	public string name;

	/// <summary>
	/// Leaves name null until it is assigned.
	/// </summary>
	public Suit(){

	}

	public Suit( string suitName ){
		name = suitName;
	}
}
}
