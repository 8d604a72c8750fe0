/*
 * Defines a resource asset and a serializable pairing of a resource with a count that never goes
 * below zero. ResourceSetElement formats its quantity for UI text: it can colour the number by
 * comparing it with an available amount, and it appends the resource's emoji through the level
 * hub's text logic. ResourceSpec holds the resource's inspector data and builds its label and
 * description by putting its level into translated strings.
 */
using System;
using UnityEngine;

namespace Game {
	[Serializable]
	public class ResourceSetElement {
		[SerializeField]
		private ResourceSpec resourceSpec;
		[SerializeField]
		private int quantity;


		private LevelHub Hub {
			get { return BaseSingleton<LevelHub>.Instance; }
		}



		public ResourceSpec ResourceSpec {
			get { return resourceSpec; }
		}
		public int Quantity {
			get { return quantity; }
			// Negative values are stored as 0, so the constructor and Clamp also keep the quantity
			// at 0 or above; setting -3 stores 0.
			set {
				quantity = value;
				if (quantity < 0) { quantity = 0; }
			}
		}



		/// <summary>
		/// Returns an empty string for a zero quantity unless showZeros is set. When checkAvailable
		/// is given, 5 against 3 available uses the bad colour and 3 against 5 uses the good one.
		/// The trailing space lets several elements be concatenated.
		/// </summary>
		public string GetString(bool showZeros, ResourceSetElement checkAvailable = null) {
			string toReturn = "";

			if (Quantity > 0 | showZeros) {
				if (checkAvailable == null) {
					toReturn += Quantity.ToString();
				}
				else {
					if (Quantity <= checkAvailable.Quantity) {
						toReturn += "<color=" + BaseUtility.HexConverter(Hub.configUI.colorParams.resourceGoodColor) + ">" + Quantity + "</color>";
					}
					else {
						toReturn += "<color=" + BaseUtility.HexConverter(Hub.configUI.colorParams.resourceBadColor) + ">" + Quantity + "</color>";
					}
				}

				toReturn += Hub.textLogic.GetEmojiChar(ResourceSpec.emojiName) + " ";
			}
			return toReturn;
		}

		public ResourceSetElement(ResourceSpec resourceSpec, int quantity) {
			this.resourceSpec = resourceSpec;
			// Goes through the property so that a negative argument is stored as 0.
			Quantity = quantity;
		}
		public ResourceSetElement Copy() {
			return new ResourceSetElement(ResourceSpec, Quantity);
		}
		/// <summary>
		/// Mutates in place and returns this so calls can chain, unlike Copy. A negative limit ends
		/// as 0 because the setter rejects negatives.
		/// </summary>
		public ResourceSetElement Clamp(int quantity) {
			Quantity = Mathf.Clamp(Quantity, 0, quantity);
			return this;
		}
	}




	[CreateAssetMenu(fileName = "ResourceSpec", menuName = "Spec/Level/Resources/Single")]
	public class ResourceSpec : BaseSpec {
		[Header("Specs")]
		public AreaTaskSpec areaTaskSpec;
		public WorkerJobSpec workerJobSpec;
		public UpgradeSpec upgradeSpec;

		[Header("UI")]
		public Translation labelTran;
		public Translation descriptionTran;
		public int level;
		public Sprite icon;

		[Header("Inventory")]
		public bool countOnTiles;
		public bool usedOnResearch;
		public bool keepAfterExpedition;
		public int recommendedExpeditionQuantity;
		public int maxInInventory;

		[Header("Times")]
		public float produceTime;
		public float useTime;

		[Header("Production")]
		public ResourceProduction production;
		public float lowThreshold;
		public int recommendedGlobalQuantity;
		public int resourcePerMineStart;

		public ResourceSet materials;



		/// <summary>
		/// The {lvl} placeholder becomes the level number, so level 2 gives "2" in the text.
		/// </summary>
		public string GetLabel() {
			return labelTran.GetText().Replace("{lvl}", level.ToString());
		}
		public string GetDescription() {
			return descriptionTran.GetText().Replace("{lvl}", level.ToString());
		}

		/// <summary>
		/// GetString looks this name up through the text logic.
		/// </summary>
		public string emojiName = "";
	}
}
