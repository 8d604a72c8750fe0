/*
 * Holds one touch's phase, position and finger index.
 */
using UnityEngine;

namespace Game
{
    public class BaseTouchData
    {
        public BaseTouchPhase phase;
        public Vector2 position = Vector2.zero;
        public int fingerIndex;
    }
}
