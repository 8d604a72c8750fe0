/*
 * Overrides all three social hooks with empty bodies, so each call does nothing.
 */
namespace Game
{
    public class BaseSocialPlatform_Android : BaseSocialPlatform
    {
        public override void StartSocials()
        {
        }
        public override void CheckAchievements()
        {
        }

        public override void ShowAchievements()
        {
        }
    }
}
