/*
 * One rolled store entry: the item offered and its price.
 */
using System;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class ExpeditionRoomStoreItem
	{
		public ResourceSetElement item;
		public ResourceSet price;
	}
}
