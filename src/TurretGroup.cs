/*
 * One visual level of a turret. It holds the muzzle transform used by Turret.Shoot and triggers
 * the shot animation when its animator is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TurretGroup : MonoBehaviour
    {
        public Transform bulletSpawn;

        [SerializeField]
        private Animator animator;

        public void ShowTurret()
        {
            // Only activates the object if it is inactive, so calling this every frame does not
            // toggle it repeatedly.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }

        public void Shoot()
        {
            // The trigger is skipped when there is no animator or it is inactive in the hierarchy.
            if (animator != null && animator.gameObject.activeInHierarchy)
            {
                animator.SetTrigger("Shoot");
            }
        }
    }
}
