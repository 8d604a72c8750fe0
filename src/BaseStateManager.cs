/*
 * Pauses the game by setting Time.timeScale to zero, and loads scenes asynchronously with
 * configurable waits around the load. LoadScene packs its arguments into a SceneChangeData and
 * runs WaitForSceneToLoad. That coroutine holds back activation until the load is ready, the
 * optional callback has run and any transition has finished. LoadWithLoadingScreen first switches
 * to the Loading scene and clears pause and sound, then loads the target through the same path.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    public abstract class BaseStateManager : BasePersistentSingleton<StateManager>
    {
        protected bool paused;
        /// <summary>
        /// The time scale is saved on pause and restored on unpause, so a slowed or sped-up game
        /// resumes at its previous speed.
        /// </summary>
        protected float unpausedTimeScale = 1f;

        public virtual void Pause(bool p)
        {
            // Ignoring repeated calls keeps a second Pause(true) from saving 0 as the scale to
            // restore.
            if (p != paused)
            {
                paused = p;
                if (paused)
                {
                    unpausedTimeScale = Time.timeScale;
                    Time.timeScale = 0f;
                }
                else
                {
                    Time.timeScale = unpausedTimeScale;
                }
            }
        }

        public virtual bool IsPaused()
        {
            return paused;
        }

        public virtual void TogglePause()
        {
            Pause(!paused);
        }

        public virtual void LoadScene(string sceneName, bool removeCurrentScene, float waitToLoad, float minLoadTime, float waitAfterLoaded, bool useScaledTime, bool removeWithTransition, Action onLoadFunction)
        {
            // Cancels an earlier pending load started by this method, so only the latest request
            // activates.
            StopCoroutine("WaitForSceneToLoad");
            SceneChangeData sceneChangeData = new SceneChangeData();
            sceneChangeData.sceneName = sceneName;
            sceneChangeData.removeCurrentScene = removeCurrentScene;
            sceneChangeData.removeWithTransition = removeWithTransition;
            sceneChangeData.onLoadFunction = onLoadFunction;
            sceneChangeData.waitToLoad = waitToLoad;
            sceneChangeData.waitAfterLoaded = waitAfterLoaded;
            sceneChangeData.minLoadTime = minLoadTime;
            sceneChangeData.useScaledTime = useScaledTime;
            StartCoroutine("WaitForSceneToLoad", sceneChangeData);
        }

        protected virtual IEnumerator WaitForSceneToLoad(SceneChangeData sceneChangeData)
        {
            if (!sceneChangeData.useScaledTime)
                yield return new WaitForSecondsRealtime(sceneChangeData.waitToLoad);
            else
                yield return new WaitForSeconds(sceneChangeData.waitToLoad);

            AsyncOperation asyncOperation;
            if (sceneChangeData.removeCurrentScene)
                asyncOperation = SceneManager.LoadSceneAsync(sceneChangeData.sceneName, LoadSceneMode.Single);
            else
                asyncOperation = SceneManager.LoadSceneAsync(sceneChangeData.sceneName, LoadSceneMode.Additive);

            // While activation is held back, Unity stops the load's progress at 0.9, which is why
            // the loop below waits for 0.9 and not for 1.
            asyncOperation.allowSceneActivation = false;

            if (!sceneChangeData.useScaledTime)
                yield return new WaitForSecondsRealtime(sceneChangeData.minLoadTime);
            else
                yield return new WaitForSeconds(sceneChangeData.minLoadTime);

            while (true)
            {
                // Progress is checked every 0.1 seconds, in the same time base as the other waits.
                if (asyncOperation.progress >= 0.9f)
                {
                    sceneChangeData.onLoadFunction?.Invoke();
                    float transTime = 0f;
                    // Transitions only apply when the current scene is being replaced.
                    if (sceneChangeData.removeCurrentScene && sceneChangeData.removeWithTransition)
                    {
                        transTime = BaseUtility.RemoveAllWithTransition();
                    }
                    // Waits for the longer of the transition and waitAfterLoaded. For example, a
                    // 0.5 s transition and a waitAfterLoaded of 1 give a 1 s wait.
                    if (!sceneChangeData.useScaledTime)
                        yield return new WaitForSecondsRealtime(Mathf.Max(transTime, sceneChangeData.waitAfterLoaded));
                    else
                        yield return new WaitForSeconds(Mathf.Max(transTime, sceneChangeData.waitAfterLoaded));
                    asyncOperation.allowSceneActivation = true;
                    break;
                }
                else
                {
                    if (!sceneChangeData.useScaledTime)
                        yield return new WaitForSecondsRealtime(0.1f);
                    else
                        yield return new WaitForSeconds(0.1f);
                }
            }
        }

        public virtual void LoadWithLoadingScreen(string sceneName)
        {
            StopAllCoroutines();
            StartCoroutine("LoadWithLoadingScreenCoroutine", sceneName);
        }

        protected virtual IEnumerator LoadWithLoadingScreenCoroutine(string sceneName)
        {
            SoundManager.Instance.StopMusic();
            SoundManager.Instance.StopAllSounds();
            // The Loading scene replaces the current one and takes effect on the next frame, hence
            // the yield that follows.
            SceneManager.LoadScene("Loading");
            yield return null;
            Pause(false);
            // Forced to 1 after unpausing, because the scaled-time waits below would never end at
            // a time scale of 0.
            Time.timeScale = 1f;
            // Falls back to MainMenu when the build lookup returns a negative index. Both branches
            // wait 1 s before loading, at least 2 s during loading and 1 s after, in scaled time,
            // and replace the Loading scene with a transition.
            if (SceneUtility.GetBuildIndexByScenePath(sceneName) >= 0)
                LoadScene(sceneName, true, 1f, 2f, 1f, true, true, null);
            else
                LoadScene("MainMenu", true, 1f, 2f, 1f, true, true, null);
        }

        /// <summary>
        /// Arguments for one WaitForSceneToLoad run; the defaults replace the current scene with no
        /// waits.
        /// </summary>
        protected class SceneChangeData
        {
            public string sceneName = "";
            public bool removeCurrentScene = true;
            public bool removeWithTransition = false;
            public Action onLoadFunction = null;
            public float waitToLoad = 0f;
            public float waitAfterLoaded = 0f;
            public float minLoadTime = 0f;
            public bool useScaledTime = false;
        }
    }
}
