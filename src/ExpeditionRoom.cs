/*
 * Shows and runs one map node. UpdateRoom refreshes its look and clickability from its links to
 * the current room and its explored or peeked flags. EnterRoom rolls the price, reward, penalty
 * and store stock, then reveals the neighbours. ShowPaths draws the links left by generation and
 * pruning, MoveAvatar animates the worker toward the next room, and pointer events feed back into
 * UpdateRoom and SelectRoom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Game
{
	public class ExpeditionRoom : RenderTextureInteractable
	{
		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		public ExpeditionRoomData data;
		public Vector2Int pos;
		public ExpeditionMap mapPanel;

		[SerializeField] private SpriteRenderer iconImage = null;
		[SerializeField] private SpriteRenderer selectableImage = null;
		[SerializeField] private SpriteRenderer availableImage = null;
		[SerializeField] private GameObject workerAvatar = null;
		[SerializeField] private SpriteRenderer upPath = null;
		[SerializeField] private List<Sprite> upPathSprites;
		[SerializeField] private SpriteRenderer straightPath = null;
		[SerializeField] private List<Sprite> straightPathSprites;
		[SerializeField] private SpriteRenderer downPath = null;
		[SerializeField] private List<Sprite> downPathSprites;
		[SerializeField] private SpriteRenderer backFill = null;
		[SerializeField] private SpriteRenderer centerFill = null;

		/// <summary>
		/// Set only by UpdateRoom, so the room cannot be clicked until it has been refreshed once.
		/// </summary>
		private bool isInteractable;

		public void UpdateRoom()
		{
			iconImage.gameObject.SetActive(true);
			availableImage.gameObject.SetActive(true);
			isInteractable = IsConnectedToCurrentRoom();
			inputListener.SetInteractable(isInteractable);
			selectableImage.gameObject.SetActive(IsConnectedToCurrentRoom());
			workerAvatar.SetActive(mapPanel.data.currentRoom == this);

			if (data.explored)
			{
				availableImage.gameObject.SetActive(false);
				iconImage.sprite = data.roomSpec.info.icon;
			}
			else
			{
				// Start, end and chest rooms always show their icon; duel, battle and store rooms
				// show it once peeked; every other type shows the unknown icon until explored.
				iconImage.sprite = data.roomSpec.info.roomType switch
				{
					ExpeditionRoomType.start or ExpeditionRoomType.end or ExpeditionRoomType.chest => data.roomSpec.info.icon,
					_ when ((data.peeked && (data.roomSpec.info.roomType == ExpeditionRoomType.duel || data.roomSpec.info.roomType == ExpeditionRoomType.battle || data.roomSpec.info.roomType == ExpeditionRoomType.store))) => data.roomSpec.info.icon,
					_ => Hub.configUI.iconParams.unknownRoomIcon,
				};
			}

			Color halfAlpha = Color.white;
			halfAlpha.a = 0.5f;
			iconImage.color = IsConnectedToCurrentRoom() ? Color.white : halfAlpha;
			availableImage.color = IsConnectedToCurrentRoom() ? Color.white : halfAlpha;
			selectableImage.color = inputListener.hovering ? Color.white : halfAlpha;
		}

		public void EnterRoom()
		{
			// Price and penalty are clamped against what the party carries before the random roll.
			data.priceReceived = data.roomSpec.values.price.Copy().Clamp(mapPanel.data.resources).GetRandom();
			// BalanceRewards rewrites min and max on the set it receives, so it is handed the
			// result of Copy() rather than the spec's own reward set.
			data.rewardReceived = BalanceRewards(data.roomSpec.values.reward.Copy()).GetRandom();
			data.penaltyReceived = data.roomSpec.values.penalty.Copy().Clamp(mapPanel.data.resources).GetRandom();
			data.storeItems = new List<ExpeditionRoomStoreItem>();
			if (data.roomSpec.info.roomType == ExpeditionRoomType.store)
			{
				foreach (var o in data.roomSpec.values.storeOptions)
				{
					ExpeditionRoomStoreItem sotreItem = new()
					{
						item = o.items.Copy().GetAll().GetRandomElement(),
						price = o.prices.Copy().Clamp(mapPanel.data.resources).GetRandom(),
					};
					data.storeItems.Add(sotreItem);
				}
			}
			data.explored = true;
			data.peeked = true;
			PeekConnectedRooms();
		}

		/// <summary>
		/// Scales each reward range by the smaller of two factors. Each factor compares a stock
		/// with the resource's recommended amount: what the party carries, and that plus the global
		/// stock. Below gives recommendedFactor.min, above gives max, and equal or no
		/// recommendation gives 1. Example: factors 1 and 0.5 turn a range of 4 to 10 into 2 to 5.
		/// </summary>
		private ResourceRandomSet BalanceRewards(ResourceRandomSet set)
		{
			void BalanceReward(ResourceRandomSetElement rw)
			{
				float factorExpedition = 1f;
				float expeditionRwQty = mapPanel.data.resources.GetQuantity(rw.ResourceSpec);
				if (rw.ResourceSpec.recommendedExpeditionQuantity > 0)
				{
					if (expeditionRwQty < rw.ResourceSpec.recommendedExpeditionQuantity)
					{
						factorExpedition = Hub.configLevel.expeditionParams.recommendedFactor.min;
					}
					else if (expeditionRwQty > rw.ResourceSpec.recommendedExpeditionQuantity)
					{
						factorExpedition = Hub.configLevel.expeditionParams.recommendedFactor.max;
					}
				}

				float factorGlobal = 1f;
				if (rw.ResourceSpec.recommendedGlobalQuantity > 0)
				{
					float globalRwQty = Hub.State.resourceSet.GetQuantity(rw.ResourceSpec) + expeditionRwQty;
					if (globalRwQty < rw.ResourceSpec.recommendedGlobalQuantity)
					{
						factorGlobal = Hub.configLevel.expeditionParams.recommendedFactor.min;
					}
					else if (globalRwQty > rw.ResourceSpec.recommendedGlobalQuantity)
					{
						factorGlobal = Hub.configLevel.expeditionParams.recommendedFactor.max;
					}
				}

				float min = Mathf.Min(factorExpedition, factorGlobal);

				rw.min = Mathf.RoundToInt(rw.min * min);
				rw.max = Mathf.RoundToInt(rw.max * min);
			}

			foreach (var rw in set.resources)
			{
				BalanceReward(rw);
			}
			foreach (var rw in set.unique)
			{
				BalanceReward(rw);
			}

			return set;
		}

		public void SelectRoom()
		{
			if (isInteractable)
			{
				mapPanel.expeditionPanel.destinationGroup.SelectGo(this);
			}
		}

		/// <summary>
		/// The current room never lists itself, so this is false for it. currentRoom must be set.
		/// </summary>
		public bool IsConnectedToCurrentRoom()
		{
			foreach (var r in mapPanel.data.currentRoom.data.connectedRooms)
			{
				if (this == r)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Peeking makes UpdateRoom reveal duel, battle and store icons.
		/// </summary>
		public void PeekConnectedRooms()
		{
			foreach (var r in data.connectedRooms)
			{
				r.data.peeked = true;
			}
		}

		public void MoveAvatar(ExpeditionRoom nextRoom)
		{
			// Stops a running move so that only one move drives the avatar.
			StopAllCoroutines();
			StartCoroutine("MoveAvatarCoroutine", nextRoom);
		}

		private IEnumerator MoveAvatarCoroutine(ExpeditionRoom nextRoom)
		{
			float time = 0;

			while (time <= 1.0)
			{
				// Time passes 1 after 0.75 units of Hub.UnscaledDeltaTime, and SmoothStep tops out
				// at 0.8, so the avatar stops 80% of the way.
				time += Hub.UnscaledDeltaTime / 0.75f;
				float factor = Mathf.SmoothStep(0.0f, 0.8f, time);
				workerAvatar.transform.SetPosXY(Vector2.Lerp(transform.position, nextRoom.transform.position, factor));
				yield return null;
			}
		}

		public override void OnFillerPress(BasePointerState pointerState, bool doublePress)
		{
			SelectRoom();
		}

		/// <summary>
		/// Enter and exit both refresh, so the selectable marker's alpha follows hovering.
		/// </summary>
		public override void OnFillerEnter(BasePointerState pointerState)
		{
			UpdateRoom();
		}

		public override void OnFillerExit(BasePointerState pointerState)
		{
			UpdateRoom();
		}

		public void ShowPaths()
		{
			// Each row owns six sorting slots above 100, and the up path uses the band of the row
			// above. Example for row 2: back 113, straight 114, up 109, down 116, centre 117.
			backFill.sortingOrder = 100 + (pos.y * 6) + 1;
			straightPath.sortingOrder = 100 + (pos.y * 6) + 2;
			upPath.sortingOrder = 100 + (pos.y - 1) * 6 + 3;
			downPath.sortingOrder = 100 + (pos.y * 6) + 4;
			centerFill.sortingOrder = 100 + (pos.y * 6) + 5;

			straightPath.gameObject.SetActive(false);
			downPath.gameObject.SetActive(false);
			upPath.gameObject.SetActive(false);
			// Direction comes from world y with a 0.1 tolerance. Links in one direction share a
			// renderer, and a new random sprite is chosen on every call.
			foreach (var r in data.connectedRooms)
			{
				if (transform.position.y < r.transform.position.y - 0.1f)
				{
					upPath.gameObject.SetActive(true);
					upPath.sprite = upPathSprites.GetRandomElement();
				}
				else if (transform.position.y > r.transform.position.y + 0.1f)
				{
					downPath.gameObject.SetActive(true);
					downPath.sprite = downPathSprites.GetRandomElement();
				}
				else
				{
					straightPath.gameObject.SetActive(true);
					straightPath.sprite = straightPathSprites.GetRandomElement();
				}
			}
		}

		private void OnDrawGizmos()
		{
			Gizmos.color = Color.white;
			foreach (var r in data.connectedRooms)
			{
				// Skips links to rooms destroyed after generation.
				if (r != null)
				{
					Gizmos.DrawLine(transform.position, r.transform.position);
				}
			}
		}
	}
}
