/*
 * Picks background music from game state twice a second and routes sound effects through the
 * shared sound manager, filtered by which view the player is looking at. Music checks run in
 * priority order: an open expedition panel wins, then siege, heist, lava and assault, with normal
 * music as the fallback. Cave and world sounds are mutually exclusive and depend on whether any
 * cave is selected.
 */
using UnityEngine;

namespace Game
{
    public class AudioLogic : MonoBehaviour
    {
        private LevelHub Hub { get { return LevelHub.Instance; } }

        /// <summary>
        /// Real seconds since the last music check; it goes back to zero each time a check runs.
        /// </summary>
        private float musicWait;

        public void Update()
        {
            ManageMusic();
        }

        private void ManageMusic()
        {
            // Unscaled time keeps the check running when Time.timeScale is zero or raised; with
            // 0.016 s frames a check runs about every 32 frames.
            musicWait += Time.unscaledDeltaTime;
            if (musicWait > 0.5f)
            {
                musicWait = 0f;

                // Inside the expedition panel, battle music replaces expedition music whenever the
                // battle group is shown.
                if (Hub.uiLogic.activeCanvas.expeditionPanel.gameObject.activeSelf)
                {
                    if (Hub.uiLogic.activeCanvas.expeditionPanel.battleGroup.gameObject.activeSelf)
                    {
                        SoundManager.Instance.PlayMusic(Hub.configAudio.music_battle, false);
                    }
                    else
                    {
                        SoundManager.Instance.PlayMusic(Hub.configAudio.music_expedition, false);
                    }
                }
                else
                {
                    if (Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.siege) || Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.miniSiege))
                    {
                        SoundManager.Instance.PlayMusic(Hub.configAudio.music_siege, false);
                    }
                    else if (Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.heist) || Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.miniHeist))
                    {
                        SoundManager.Instance.PlayMusic(Hub.configAudio.music_heist, false);
                    }
                    else if (Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.lava))
                    {
                        SoundManager.Instance.PlayMusic(Hub.configAudio.music_danger, false);
                    }
                    else if (Hub.unitsLogic.IsOnAssault())
                    {
                        SoundManager.Instance.PlayMusic(Hub.configAudio.music_assault, false);
                    }
                    else
                    {
                        SoundManager.Instance.PlayMusic(Hub.configAudio.music_normal, false);
                    }
                }
            }
        }

        /// <summary>
        /// Plays only while this cave is the selected one and, when a position is given, only if
        /// that position is on screen.
        /// </summary>
        public void PlaySoundOnCave(BaseAudioElement audioElement, Cave cave, Vector2? pos = null)
        {
            if (Hub.cavesLogic.selectedCave == cave)
            {
                if (!pos.HasValue || BaseUtility.WorldPosInScreen(Hub.uiLogic.cameraLogic.cam, pos.Value))
                {
                    SoundManager.Instance.PlaySound(audioElement);
                }
            }
        }
        /// <summary>
        /// World-map counterpart: plays only while no cave is selected, with the same optional
        /// on-screen test.
        /// </summary>
        public void PlaySoundOnWorld(BaseAudioElement audioElement, Vector2? pos = null)
        {
            if (Hub.cavesLogic.selectedCave == null)
            {
                if (!pos.HasValue || BaseUtility.WorldPosInScreen(Hub.uiLogic.cameraLogic.cam, pos.Value))
                {
                    SoundManager.Instance.PlaySound(audioElement);
                }
            }
        }
        /// <summary>
        /// Plays unconditionally, whatever view is active.
        /// </summary>
        public void PlaySoundOnUI(BaseAudioElement audioElement)
        {
            SoundManager.Instance.PlaySound(audioElement);
        }
    }
}
