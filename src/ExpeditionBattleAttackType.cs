/*
 * Attack styles in expedition battles: melee, ranged or magic.
 */
namespace Game
{
	public enum ExpeditionBattleAttackType
	{
		melee, ranged, magic
	}
}
