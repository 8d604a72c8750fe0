/*
 * Once at Start, replays the animator's current base-layer state from a random normalized time and
 * gives it a random speed, each drawn from serialized ranges.
 */
using UnityEngine;

namespace Game
{
    public class AnimationSalt : MonoBehaviour
    {
        [SerializeField]
        private Animator animator;
        [SerializeField]
        private BaseRange startSalt;
        [SerializeField]
        private BaseRange speedSalt;

        private void Start()
        {
            animator.Play(animator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, startSalt.GetRandom());
            animator.speed = speedSalt.GetRandom();
        }
    }
}
