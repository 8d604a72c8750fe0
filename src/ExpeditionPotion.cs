/*
 * A potion slot: its spec, cleared to null once used, plus a lock flag.
 */
namespace Game
{
    public class ExpeditionPotion
    {
        public bool locked;
        public PotionSpec potionSpec;
    }
}
