/*
 * Abstract base component for structure projectiles, each defining Move.
 */
using UnityEngine;

namespace Game
{
    public abstract class StructureBullet : MonoBehaviour
    {
        public abstract void Move();
    }
}
