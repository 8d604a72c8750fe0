/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace Game
{
    public class BaseGOGStatsAndAchievements : MonoBehaviour
    {
    }
}
