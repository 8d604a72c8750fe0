/*
 * Declares an empty class that holds no state and has no behaviour.
 */
namespace Game
{
    public class BaseSwitchDataHandler
    {

    }
}
