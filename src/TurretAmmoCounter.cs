/*
 * One ammo pip whose fill sprite is shown when the pip counts as loaded.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TurretAmmoCounter : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer foreSprite = default;

        public void ShowAvailable(bool available)
        {
            foreSprite.gameObject.SetActive(available);
        }
    }
}
