/*
 * Defines an achievement asset holding platform IDs and a list of saved flags. IsAchieved returns
 * true only when every listed flag reads true in the current save data, so an empty list counts as
 * achieved.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "BaseAchievementSpec", menuName = "Spec/Global/Achievements/BaseSingle")]
    public class BaseAchievementSpec : BaseSpec
    {
        public string steamId = "";
        public string googlePlayId = "";
        public List<BaseSaveBoolSpec> required = new List<BaseSaveBoolSpec>();
        public bool IsAchieved()
        {
            foreach (var save in this.required)
            {
                if (!SaveManager.Instance.GetSaveData().GetBool(save))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
