/*
 * Builds the expedition's branching room map and decides what each room holds. InitMap runs the
 * whole sequence: it sizes the grid and lays out rooms with GenerateMap, then gives the start, end
 * and optional store rooms their specs. It then thins the links with CutPaths, deletes rooms no
 * path reaches and fills the rest through AssignRooms. Everything is written into the shared data
 * object, whose room list and special-room fields later steer movement and display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Game
{
	public class ExpeditionMap : MonoBehaviour
	{
		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		public ExpeditionMapData data;
		[HideInInspector] public ExpeditionPanel expeditionPanel;
		public GameObject minBounds;
		public GameObject maxBounds;

		/// <summary>
		/// InitMap overwrites x; y, the row count, comes from the inspector.
		/// </summary>
		[SerializeField] private Vector2Int mapSize = Vector2Int.zero;
		[SerializeField] private Vector2 mapDistance = Vector2.zero;
		[Header("Generate Map Data")]
		[SerializeField] private GameObject roomsContainer = null;
		[SerializeField] private ExpeditionRoom roomPrefab = null;
		[SerializeField] private bool hasStore = false;

		public void UpdatePanel()
		{
			foreach (var r in data.rooms)
			{
				r.UpdateRoom();
			}
		}

		public void InitMap(int size, RenderTextureImage renderTextureImage)
		{
			hasStore = (data.expedition.expeditionSpec.rooms_store.Count > 0);
			// A non-empty store list adds one column, so the store gets its own column just before
			// the end.
			mapSize.x = size + (hasStore ? 1 : 0);
			ClearMap();
			GenerateMap();

			// Must follow GenerateMap, which is what sets startRoom and endRoom.
			data.currentRoom = data.startRoom;
			minBounds.transform.SetPosX(data.startRoom.transform.position.x - 4);
			maxBounds.transform.SetPosX(data.endRoom.transform.position.x + 4);

			data.startRoom.data.roomSpec = data.expedition.expeditionSpec.rooms_start;
			data.endRoom.data.roomSpec = data.expedition.expeditionSpec.rooms_end;
			if (hasStore)
			{
				data.storeRoom.data.roomSpec = data.expedition.expeditionSpec.rooms_store.GetRandomElement();
			}

			foreach (var r in data.rooms)
			{
				r.data.canReach = false;
			}
			// canReach has to be reset first; rooms CutPaths never reaches stay false and are
			// destroyed next.
			CutPaths(data.startRoom, 0);

			// Walks backwards so removing an entry does not shift the rooms still to be checked.
			for (int i = data.rooms.Count - 1; i >= 0; i--)
			{
				var r = data.rooms[i];
				if (!r.data.canReach)
				{
					data.rooms.Remove(r);
					Destroy(r.gameObject);
				}
			}

			AssignRooms();

			foreach (var r in data.rooms)
			{
				r.ShowPaths();
				r.Init(renderTextureImage);
				r.gameObject.SetActive(true);
			}
			Hub.particlesLogic.SetParticleSpeed(gameObject, useUnscaledTime: true, speed: 1);
		}

		/// <summary>
		/// Depth-first walk that marks rooms reachable and thins their links the first time each is
		/// reached. With three or more links, one random link goes 60% of the time; then with two
		/// or more, another goes 20% of the time, so no room loses its last link. Links are cut
		/// before recursing, so every surviving link leads to a room that is also reached. Every
		/// link steps one column right, so distance equals the column index.
		/// </summary>
		private void CutPaths(ExpeditionRoom room, int distance)
		{
			if (room != null && !room.data.canReach)
			{
				room.data.canReach = true;
				room.data.distance = distance;

				if (room.data.connectedRooms.Count > 2)
				{
					if (UnityEngine.Random.value < 0.6f)
					{
						ExpeditionRoom r = room.data.connectedRooms.GetRandomElement();
						room.data.connectedRooms.Remove(r);
					}
				}
				if (room.data.connectedRooms.Count > 1)
				{
					if (UnityEngine.Random.value < 0.2f)
					{
						ExpeditionRoom r = room.data.connectedRooms.GetRandomElement();
						room.data.connectedRooms.Remove(r);
					}
				}

				foreach (var r in room.data.connectedRooms)
				{
					CutPaths(r, distance + 1);
				}
			}
		}

		private void AssignRooms()
		{
			BaseRandomizer battleRandomizer = new BaseRandomizer(data.expedition.expeditionSpec.rooms_battle.Count);
			BaseRandomizer chestRandomizer = new BaseRandomizer(data.expedition.expeditionSpec.rooms_chest.Count);
			BaseRandomizer trapRandomizer = new BaseRandomizer(data.expedition.expeditionSpec.rooms_trap.Count);
			BaseRandomizer riskRandomizer = new BaseRandomizer(data.expedition.expeditionSpec.rooms_risk.Count);
			BaseRandomizer battleRoundRobin = new BaseRandomizer(5);

			foreach (var r in data.rooms)
			{
				// Drawn for every room, even ones that keep their spec, so the cycle also advances
				// over start, end and store. Values 0, 1 and 2 give chest, trap and risk; anything
				// else gives battle.
				int rnd = battleRoundRobin.GetRoundRobin();
				if (r.data.roomSpec == null || r.data.roomSpec.info.roomType == ExpeditionRoomType.duel)
				{
					r.data.roomSpec = rnd switch
					{
						0 => data.expedition.expeditionSpec.rooms_chest[chestRandomizer.GetRoundRobin()],
						1 => data.expedition.expeditionSpec.rooms_trap[trapRandomizer.GetRoundRobin()],
						2 => data.expedition.expeditionSpec.rooms_risk[riskRandomizer.GetRoundRobin()],
						_ => data.expedition.expeditionSpec.rooms_battle[battleRandomizer.GetRoundRobin()],
					};
				}
			}
		}

		public void GenerateMap()
		{
			ExpeditionRoom[,] rooms = new ExpeditionRoom[mapSize.x, mapSize.y];
			ExpeditionRoom GetRoom(int x, int y)
			{
				if (x < 0 || x >= rooms.GetLength(0) || y < 0 || y >= rooms.GetLength(1)) return null;
				return rooms[x, y];
			}

			// Centres the grid horizontally; row 0 is at the top and higher y indices sit lower.
			Vector2 initialPos = new Vector2(-mapSize.x * mapDistance.x / 2, (mapSize.y - 1) * mapDistance.y / 2);
			int middle = mapSize.y / 2;

			for (int x = 0; x < mapSize.x; x++)
			{
				for (int y = 0; y < mapSize.y; y++)
				{
					// Keeps the middle row whole; other rows exist only where their distance from
					// the middle is at most x and less than the columns left before the end.
					// Example with 5 columns, 5 rows and no store: the columns hold 1, 3, 5, 3 and
					// 1 rooms.
					if (y == middle || (Mathf.Abs(middle - y) < Mathf.Abs(mapSize.x - (hasStore ? 1 : 0) - x) && Mathf.Abs(middle - y) <= x))
					{
						ExpeditionRoom room = Instantiate(roomPrefab, roomsContainer.transform).GetComponent<ExpeditionRoom>();
						room.pos.x = x;
						room.pos.y = y;
						room.mapPanel = this;
						data.rooms.Add(room);
						rooms[x, y] = room;
						room.transform.SetLocalPosXY(initialPos.x + x * mapDistance.x, initialPos.y - y * mapDistance.y);
						room.name = "Room_" + x + "_" + y;
						if (y == middle)
						{
							if (x == 0)
							{
								data.startRoom = room;
							}
							else if (x == mapSize.x - 1)
							{
								data.endRoom = room;
							}
							else if (x == mapSize.x - 2)
							{
								data.storeRoom = room;
							}
						}
					}
				}
			}

			for (int x = 0; x < mapSize.x; x++)
			{
				for (int y = 0; y < mapSize.y; y++)
				{
					var r = rooms[x, y];
					if (r != null)
					{
						// A room with no straight neighbour gets both diagonals.
						bool openOnSides = false;
						if (GetRoom(x + 1, y) != null)
						{
							r.data.connectedRooms.Add(GetRoom(x + 1, y));
						}
						else
						{
							openOnSides = true;
						}
						// Otherwise diagonals alternate by column: on even columns they point
						// toward the middle row, on odd columns away from it. The middle row
						// branches both ways only on odd columns.
						if (openOnSides || x == 0 || (y == middle && x % 2 == 1 || (y < middle && x % 2 == 0) || (y > middle && x % 2 == 1)))
						{
							if (GetRoom(x + 1, y + 1) != null)
							{
								r.data.connectedRooms.Add(GetRoom(x + 1, y + 1));
							}
						}
						if (openOnSides || x == 0 || (y == middle && x % 2 == 1 || (y > middle && x % 2 == 0) || (y < middle && x % 2 == 1)))
						{
							if (GetRoom(x + 1, y - 1) != null)
							{
								r.data.connectedRooms.Add(GetRoom(x + 1, y - 1));
							}
						}
						r.ShowPaths();
					}
				}
			}
		}

		public void ClearMap()
		{
			roomsContainer.RemoveChilds();
			data.rooms.Clear();
			data.startRoom = null;
			data.endRoom = null;
			data.storeRoom = null;
		}

		/// <summary>
		/// Lays out the grid without pruning or specs, using the serialized mapSize and hasStore.
		/// </summary>
		public void GenereateMapEditor()
		{
			ClearMapEditor();
			GenerateMap();
		}

		public void ClearMapEditor()
		{
			roomsContainer.RemoveChilds(true);
			data.rooms.Clear();
			data.startRoom = null;
			data.endRoom = null;
			data.storeRoom = null;
		}
	}
}
