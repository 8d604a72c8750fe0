/*
 * Overrides only CheckAchievements, and with an empty body.
 */
namespace Game
{
    public class BaseSocialPlatform_GOG : BaseSocialPlatform
    {
        public override void CheckAchievements()
        {
        }
    }
}
