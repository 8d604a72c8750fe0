/*
 * One store slot: the possible items and a random price set.
 */
using System;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class ExpeditionRoomStoreOptions
	{
		public ResourceSet items;
		public ResourceRandomSet prices;
	}
}
