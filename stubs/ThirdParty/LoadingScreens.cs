// Stand-ins for the loading-screen packages: WelnoliaLoadingScreen (covers the game, then loads the named scene
// or, for a fake load, calls back, after a short wait) and SidarLoadingScreen.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WelnoliaLoadingScreen
{
    public class LoadingScreen : MonoBehaviour
    {
        static LoadingScreen current;
        public float FakeSeconds = 0.5f;
        readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();
        float clock;
        public GameObject Screen; // shown while a load runs
        int shownFrame;
        void Cover() { if (Screen != null) { Screen.SetActive(true); shownFrame = Time.frameCount; } }

        public static LoadingScreen Instance
        {
            get
            {
                if (current == null)
                {
                    var go = new GameObject("LoadingScreen");
                    DontDestroyOnLoad(go);
                    current = go.AddComponent<LoadingScreen>();
                }
                return current;
            }
        }

        void Awake() { if (current == null) current = this; }

        public void Load(string sceneName)
        {
            Debug.Log("LoadingScreen: load " + sceneName);
            Cover();
            // The screen covers the game first; the scene loads once it is shown.
            pending.Add(new KeyValuePair<float, Action>(clock + FakeSeconds, () => SceneManager.LoadScene(sceneName)));
        }

        public void LoadFake(Action onCovered)
        {
            Cover();
            pending.Add(new KeyValuePair<float, Action>(clock + FakeSeconds, onCovered));
        }

        void Update()
        {
            clock += Time.unscaledDeltaTime;
            while (pending.Count > 0 && pending[0].Key <= clock)
            {
                var cb = pending[0].Value;
                pending.RemoveAt(0);
                cb?.Invoke();
            }
            if (Screen != null && pending.Count == 0 && Time.frameCount > shownFrame) Screen.SetActive(false);
        }
    }
}

namespace SidarLoadingScreen
{
    public class LoadingScreen : MonoBehaviour
    {
        public bool EnableAd;
    }
}
