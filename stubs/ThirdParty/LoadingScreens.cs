// Stand-ins for the loading-screen packages: WelnoliaLoadingScreen (loads the named scene; fake load calls back after a short wait) and SidarLoadingScreen.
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
            SceneManager.LoadScene(sceneName);
        }

        public void LoadFake(Action onCovered)
        {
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
