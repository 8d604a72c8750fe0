/*
 * Visual part for one forge level; ShowForge only activates its GameObject when inactive.
 */
using UnityEngine;

namespace Game
{
    public class ForgeGroup : MonoBehaviour
    {
        public void ShowForge()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
    }
}
