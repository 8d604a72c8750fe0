/*
 * Abstract base whose three social hooks do nothing unless a subclass overrides them.
 */
using UnityEngine;

namespace Game
{
    public abstract class BaseSocialPlatform : MonoBehaviour
    {
        public virtual void StartSocials() { }
        public virtual void CheckAchievements() { }
        public virtual void ShowAchievements() { }
    }
}
