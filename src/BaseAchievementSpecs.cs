/*
 * Creates a list asset of achievement specs that adds no members.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "BaseAchievementSpec", menuName = "Spec/Global/Achievements/BaseList")]
    public class BaseAchievementSpecs : BaseSpecList<BaseAchievementSpec>
    {

    }
}
