/*
 * Shows or hides a panel by switching its GameObject's active state.
 */
using UnityEngine;

namespace Game
{
    public class BaseTooltipsPanel : MonoBehaviour
    {
        public virtual void Show(bool show)
        {
            // Deactivating also hides the object's children and stops this component's Update
            // calls.
            gameObject.SetActive(show);
        }
    }
}
