/*
 * Shakes its transform around a saved position for a set time. StartShake stores the duration and
 * the current position. Update counts down by the level's delta time only while the game has
 * started and is not paused, then restores the saved position once time runs out.
 */
using UnityEngine;


namespace Game
{
    public class MapShake : MonoBehaviour
    {
        private float time;

        private Vector2 originalPos = Vector2.zero;


        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;


        void Update()
        {
            if (Hub.State.gameStarted && !BasePersistentSingleton<StateManager>.Instance.IsPaused() && time > 0)
            {
                time -= Hub.DeltaTime;

                if (time > 0)
                {
                    // The offset scales with camera zoom. Orthographic size 5 gives size 0.05, so
                    // each frame x and y move by the same random amount in [-0.025, 0.025], along
                    // a diagonal.
                    float size = Hub.uiLogic.cameraLogic.cam.orthographicSize / 100;
                    transform.SetPosXY(originalPos + Vector2.one * (Random.value * size - size / 2));
                }
                else
                {
                    StopShake();
                }
            }
        }

        public void StartShake(float time)
        {
            this.time = time;
            originalPos = transform.GetPosXY();
        }

        private void StopShake()
        {
            this.time = 0;
            transform.SetPosXY(originalPos);
        }
    }
}
