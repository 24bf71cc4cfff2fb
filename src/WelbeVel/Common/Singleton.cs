using UnityEngine;

namespace WelbeVel.Common
{
    /// <summary>
    /// Component singleton: the first one woken is the instance and, unless the subclass clears
    /// dontDestroyOnLoad before base.Awake, survives scene loads. Later copies destroy themselves.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        // Null when there is none; an active one not yet woken is looked up.
        public static T Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<T>();
                return _instance;
            }
        }

        protected bool dontDestroyOnLoad = true;
        protected bool WillBeDestroyed { get; private set; }

        protected virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                WillBeDestroyed = true;
                Destroy(gameObject);
                return;
            }
            _instance = this as T;
            if (dontDestroyOnLoad)
                DontDestroyOnLoad(gameObject);
        }
    }
}
