/*
 * A list asset of resource specs that also holds named references to particular resources, grouped
 * under inspector headers. The named fields are separate references: nothing shown here ties them
 * to the list's contents or to each other.
 */
using UnityEngine;

namespace Game {
	[CreateAssetMenu(fileName = "ResourceSpecs", menuName = "Spec/Level/Resources/List")]
	public class ResourceSpecs : BaseSpecList<ResourceSpec> {
		/// <summary>
		/// worker has no header above it, so the inspector shows it before the Mined group.
		/// </summary>
		public ResourceSpec worker;

		/// <summary>
		/// crystal, stone, wood, iron and coal each have a rawX field and an unprefixed field here.
		/// The unprefixed water, oil, uranium and dark crystal fields are declared under Forged
		/// instead.
		/// </summary>
		[Header("Mined")]
		public ResourceSpec rawCrystal;
		public ResourceSpec crystal;
		public ResourceSpec rawStone;
		public ResourceSpec stone;
		public ResourceSpec rawWood;
		public ResourceSpec wood;
		public ResourceSpec rawIron;
		public ResourceSpec iron;
		public ResourceSpec rawCoal;
		public ResourceSpec coal;
		public ResourceSpec rawWater;
		public ResourceSpec rawOil;
		public ResourceSpec rawUranium;
		public ResourceSpec rawDarkCrystal;

		[Header("Combined")]
		public ResourceSpec research;
		public ResourceSpec energy;
		public ResourceSpec ammo;
		public ResourceSpec part;
		public ResourceSpec bomb;
		public ResourceSpec supply;
		public ResourceSpec tool;
		public ResourceSpec iceBomb;
		public ResourceSpec bullet;
		public ResourceSpec fertilizer;
		public ResourceSpec flamethrower;
		public ResourceSpec cannonBall;
		public ResourceSpec advancedResearch;
		public ResourceSpec laser;

		[Header("Forged")]
		public ResourceSpec steel;
		public ResourceSpec golemForest;
		public ResourceSpec golemFire;
		public ResourceSpec golemIce;
		public ResourceSpec golemDesert;
		public ResourceSpec golemDark;
		public ResourceSpec water;
		public ResourceSpec oil;
		public ResourceSpec uranium;
		public ResourceSpec darkCrystal;

		/// <summary>
		/// Flowers, fruit and magic dust each come in yellow, blue and orange variants, one field
		/// per colour.
		/// </summary>
		[Header("Farmed")]
		public ResourceSpec flowerYellow;
		public ResourceSpec flowerBlue;
		public ResourceSpec flowerOrange;
		public ResourceSpec fruitYellow;
		public ResourceSpec fruitBlue;
		public ResourceSpec fruitOrange;
		public ResourceSpec magicDustYellow;
		public ResourceSpec magicDustBlue;
		public ResourceSpec magicDustOrange;

		[Header("Expeditions")]
		public ResourceSpec scroll;
		public ResourceSpec relic;
		public ResourceSpec rareScroll;
		public ResourceSpec monsterJunk;
		public ResourceSpec fangs;
		public ResourceSpec workerCore;

		/// <summary>
		/// Runes, weapons and armor use the suffixes _1 to _3, so each kind has three independent
		/// slots. Adding a tier means adding another field.
		/// </summary>
		[Header("Runes")]
		public ResourceSpec runeOrange_1;
		public ResourceSpec runeOrange_2;
		public ResourceSpec runeOrange_3;
		public ResourceSpec runeBlue_1;
		public ResourceSpec runeBlue_2;
		public ResourceSpec runeBlue_3;
		public ResourceSpec runeYellow_1;
		public ResourceSpec runeYellow_2;
		public ResourceSpec runeYellow_3;

		[Header("Weapons")]
		public ResourceSpec weaponSword_1;
		public ResourceSpec weaponSword_2;
		public ResourceSpec weaponSword_3;
		public ResourceSpec weaponBow_1;
		public ResourceSpec weaponBow_2;
		public ResourceSpec weaponBow_3;
		public ResourceSpec weaponStaff_1;
		public ResourceSpec weaponStaff_2;
		public ResourceSpec weaponStaff_3;

		[Header("Armor")]
		public ResourceSpec armorDefense_1;
		public ResourceSpec armorDefense_2;
		public ResourceSpec armorDefense_3;
		public ResourceSpec armorPower_1;
		public ResourceSpec armorPower_2;
		public ResourceSpec armorPower_3;
		public ResourceSpec armorSpeed_1;
		public ResourceSpec armorSpeed_2;
		public ResourceSpec armorSpeed_3;

		/// <summary>
		/// Only the replenish-health potion has numbered fields. Every other potion has a single
		/// slot.
		/// </summary>
		[Header("Potions")]
		public ResourceSpec potionReplenishHealth_1;
		public ResourceSpec potionReplenishHealth_2;
		public ResourceSpec potionReplenishHealth_3;
		public ResourceSpec potionBoostPower;
		public ResourceSpec potionBoostDefense;
		public ResourceSpec potionBoostSpeed;
		public ResourceSpec potionReducePower;
		public ResourceSpec potionReduceDefense;
		public ResourceSpec potionReduceSpeed;
		public ResourceSpec potionExplosive;
		public ResourceSpec potionRevive;
	}
}
