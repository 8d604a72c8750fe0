/*
 * Input platform families: pc, xbox, nintendo or playstation.
 */
namespace Game
{
	public enum BaseInputBrand
	{
		pc, xbox, nintendo, playstation
	}
}
