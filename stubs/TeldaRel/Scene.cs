// Stand-in for the TeldaRel framework: scene switching, with an optional transition played out and in around the load.
using System;
using System.Collections;
using UnityEngine;

namespace TeldaRel.Scene
{
    /// <summary>A transition object told how far the old scene has gone out and the new one come in (0 to 1).</summary>
    public abstract class SmoothSceneTransition : MonoBehaviour
    {
        protected virtual void OnSceneOutProgressUpdate(float progress)
        {
        }

        protected virtual void OnSceneInProgressUpdate(float progress)
        {
        }

        internal void SetOutProgress(float progress)
        {
            OnSceneOutProgressUpdate(progress);
        }

        internal void SetInProgress(float progress)
        {
            OnSceneInProgressUpdate(progress);
        }
    }

    public static class SceneSwitchManager
    {
        private const float TransitionTime = 0.5f;

        /// <summary>Called after each switch.</summary>
        public static Action OnSceneSwitchComplete;

        public static bool IsSceneSwitching
        {
            get { return JobRunner.Instance.IsSceneSwitching; }
        }

        public static void SwitchToScene(string sceneName)
        {
            if (IsSceneSwitching)
            {
                return;
            }
            JobRunner.Instance.IsSceneSwitching = true;
            EngineHost.LoadScene(sceneName, false);
            Complete();
        }

        /// <summary>Plays the transition prefab of that name (from Resources) out, loads the scene, then plays it in.</summary>
        public static void SwitchToScene(string sceneName, string transitionName)
        {
            if (IsSceneSwitching)
            {
                return;
            }
            JobRunner.Instance.IsSceneSwitching = true;
            JobRunner.Instance.StartCoroutine(Switch(sceneName, transitionName));
        }

        private static IEnumerator Switch(string sceneName, string transitionName)
        {
            GameObject transitionObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(transitionName));
            UnityEngine.Object.DontDestroyOnLoad(transitionObject);
            var transition = transitionObject.GetComponent<SmoothSceneTransition>();
            // its Start runs before the first update
            yield return null;
            for (float time = 0f; time < TransitionTime; time += Time.unscaledDeltaTime)
            {
                transition.SetOutProgress(time / TransitionTime);
                yield return null;
            }
            transition.SetOutProgress(1f);
            EngineHost.LoadScene(sceneName, false);
            for (float time = 0f; time < TransitionTime; time += Time.unscaledDeltaTime)
            {
                transition.SetInProgress(time / TransitionTime);
                yield return null;
            }
            transition.SetInProgress(1f);
            UnityEngine.Object.Destroy(transitionObject);
            Complete();
        }

        private static void Complete()
        {
            JobRunner.Instance.IsSceneSwitching = false;
            if (OnSceneSwitchComplete != null)
            {
                OnSceneSwitchComplete();
            }
        }
    }
}
