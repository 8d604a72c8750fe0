/*
 * Pairs a room's presentation asset with its tuning asset.
 */
using System;
using UnityEngine;

namespace Game
{
	[CreateAssetMenu(fileName = "ExpeditionRoomSpec", menuName = "Spec/Level/Expeditions/Rooms/Single")]
	public class ExpeditionRoomSpec : BaseSpec
	{
		public ExpeditionRoomInfoSpec info;
		public ExpeditionRoomValuesSpec values;
	}
}
