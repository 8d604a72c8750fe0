/*
 * Manages the cover over a map entrance, which starts dark and closed and is later opened and
 * cleared. Awake puts the cover into its dark state and Activate removes the door. Clean either
 * jumps straight to the lit state or plays a timed sequence that pans the camera, fades the dark
 * particles and lights up child objects one by one. Both Clean paths end by raising the level's
 * visibility and unlock flags, and LevelLogic processes these in its LateUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class Entrance : MonoBehaviour
    {
        private LevelHub Hub { get { return LevelHub.Instance; } }
        private GlobalHub GHub { get { return GlobalHub.Instance; } }

        public EntranceCover cover;
        /// <summary>
        /// Scaled seconds the clean sequence waits before it starts.
        /// </summary>
        public float waitToClean;

        public List<Cave> connectedCaves;
        public List<Expedition> connectedExpeditions;

        private void Awake()
        {
            cover.door.SetActive(true);
            cover.iluminateObjects.SetActive(true);

            // Paths are generated in Awake, before any Activate or Clean call can show them.
            foreach(PathGenerator pathGenerator in cover.paths)
            {
                pathGenerator.GeneratePath();
            }

            cover.activateEffect.SetActive(false);
            cover.cleanEffect.SetActive(false);

            cover.cleanParticles.SetActive(false);
            cover.darkParticles.SetActive(true);
        }

        public void Activate(bool immediate)
        {
            if (immediate)
            {
                cover.door.SetActive(false);
            }
            else
            {
                cover.activateEffect.SetActive(true);
                cover.door.SetActive(false);
            }
        }

        public void Clean(bool immediate)
        {
            // Cancels a clean sequence that is already running, so only one sequence works on the
            // cover at a time.
            StopAllCoroutines();

            if (immediate)
            {
                cover.cleanParticles.SetActive(true);
                cover.iluminateObjects.SetActive(true);

                cover.darkParticles.SetActive(false);
                // Includes inactive children, because IluminatedObject hides some objects in
                // Awake; a wait of zero makes each one start its transition on its next Update.
                foreach (IluminatedObject iluminatedObject in cover.iluminateObjects.GetComponentsInChildren<IluminatedObject>(true))
                {
                    if (iluminatedObject != null)
                    {
                        iluminatedObject.Iluminate(0f);
                    }
                }

                Hub.UpdateQueue.visibility = true;
                Hub.UpdateQueue.unlock = true;
            }
            else
            {
                StartCoroutine("CleanCoroutine");
            }
        }
        private IEnumerator CleanCoroutine()
        {
            // Time.timeScale follows speedFactor in LevelLogic's LateUpdate, so forcing 1 keeps
            // the scaled waits below at their nominal length; the saved factor is restored at the
            // end.
            float speedFactor = Hub.State.speedFactor;
            Hub.State.speedFactor = 1f;

            yield return new WaitForSeconds(waitToClean);

            Hub.uiLogic.cameraLogic.GoToMapPos(transform.position, true);
            Hub.UpdateQueue.visibility = true;
            yield return new WaitForSeconds(1.5f);

            cover.cleanEffect.SetActive(true);
            Hub.audioLogic.PlaySoundOnWorld(Hub.configAudio.world_cleanCave, cover.transform.position);

            yield return new WaitForSeconds(0.3f);

            cover.cleanParticles.SetActive(true);
            foreach (BaseParticleFade particleFade in cover.darkParticles.GetComponentsInChildren<BaseParticleFade>(true))
            {
                particleFade.FadeOut();
            }

            yield return new WaitForSeconds(0.2f);

            float time = 0f;
            foreach (IluminatedObject iluminatedObject in cover.iluminateObjects.GetComponentsInChildren<IluminatedObject>(true))
            {
                if (iluminatedObject != null)
                {
                    float iluminateTime;
                    // A positive roadOrder is used directly as the delay in seconds. Otherwise the
                    // delay grows with distance: an object 100 units away waits 100 / 50 = 2
                    // seconds.
                    if (iluminatedObject.roadOrder > 0f)
                    {
                        iluminateTime = iluminatedObject.roadOrder;
                        time = Mathf.Max(time, iluminateTime);
                    }
                    else
                    {
                        iluminateTime = Vector2.Distance(transform.position, iluminatedObject.transform.position) / 50f;
                        time = Mathf.Max(time, iluminateTime);
                    }
                    iluminatedObject.Iluminate(iluminateTime);
                }
            }

            // time holds the largest delay handed out, so this waits until the last object has
            // begun its transition.
            yield return new WaitForSeconds(time);

            Hub.UpdateQueue.unlock = true;
            Hub.UpdateQueue.visibility = true;
            // One frame lets LateUpdate process the queued unlock before the cave status is read
            // below.
            yield return null;

            if (GHub.configGlobal.demoMode && Hub.configRegionPack.regionSpec.regionFlag == RegionFlags.forest && Hub.cavesLogic.GetCave(Hub.caveSpecs.cave_4).data.status == CaveStatus.UNLOCKED)
            {
                yield return new WaitForSeconds(1f);
                Hub.uiLogic.ShowDemoEndPanel();
            }

            Hub.State.speedFactor = speedFactor;
        }

        /// <summary>
        /// Editor guide that draws green lines to connected caves and blue lines to connected
        /// expeditions, skipping empty slots.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            foreach (Cave cave in connectedCaves)
            {
                if (cave != null)
                {
                    Gizmos.DrawLine(transform.position, cave.transform.position);
                }
            }

            Gizmos.color = Color.blue;
            foreach (Expedition expedition in connectedExpeditions)
            {
                if (expedition != null)
                {
                    Gizmos.DrawLine(transform.position, expedition.transform.position);
                }
            }

        }
    }
}
