/*
 * Expedition board categories: NONE, PRICE, REWARD, PENALTY and END.
 */
namespace Game
{
	public enum ExpeditionBoardType
    {
		NONE, PRICE, REWARD, PENALTY, END
    }
}
