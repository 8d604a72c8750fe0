/*
 * Per-room state: links and spec are set while building the map, reach and distance by pruning,
 * and the flags and rolled results on peeking and entering.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class ExpeditionRoomData
	{
		public List<ExpeditionRoom> connectedRooms = new List<ExpeditionRoom>();
		public ExpeditionRoomSpec roomSpec;
		/// <summary>
		/// Written by CutPaths and equal to the column index.
		/// </summary>
		[HideInInspector] public int distance;
		[HideInInspector] public bool explored;
		[HideInInspector] public bool peeked;
		[HideInInspector] public ResourceSet priceReceived;
		[HideInInspector] public ResourceSet rewardReceived;
		[HideInInspector] public ResourceSet penaltyReceived;
		[HideInInspector] public List<ExpeditionRoomStoreItem> storeItems;
		[HideInInspector] public bool won = false;
		[HideInInspector] public bool canReach = false;
	}
}
