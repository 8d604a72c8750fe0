/*
 * Abstract MonoBehaviour base that declares potion selection, potion usability checks and speed
 * changes; concrete conflict panels implement them.
 */
using UnityEngine;

namespace Game
{
    public abstract class ExpeditionConflictPanel : MonoBehaviour
    {


        #region Public
        public abstract void SelectPotion(ExpeditionPotion expeditionPotion);
        public abstract bool CanPotionBeUsed(ExpeditionPotion potion);
        public abstract void ChangeSpeed(float speed);
        #endregion

    }
}
