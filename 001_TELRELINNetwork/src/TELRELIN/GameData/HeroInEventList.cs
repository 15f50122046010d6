/*
 * Pairs one hero ID with a list of event IDs that starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;

namespace TELRELIN.GameData {

	public class HeroInEventList
	{
		public uint uHeroID;
		public List<uint> EventIDList = new List<uint>();
	}

}
