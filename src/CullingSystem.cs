/*
 * Streams additive scenes in and out around the player. Each SceneInfo has a pointer Transform,
 * and while enabled and in full mode, Update starts an async additive load for each scene whose
 * pointer is within _threshold of the target. It also unloads loaded scenes beyond that distance.
 * Loads are held back from activation until progress passes 0.89, then marked loaded and reported
 * through OnLoadedScene, while unloads fire OnUnloadedScene. _isEnabled starts false, so nothing
 * happens until SetEnabledState(true), and a Load(index) request only finishes while enabled,
 * because Update does the completion step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CullingSystem : MonoBehaviour
{
    [SerializeField]
    private Transform _target;
    [SerializeField]
    private float _threshold;
    [SerializeField]
    private SceneInfo[] _scenes;
    
    /// <summary>
    /// Pointer positions are read once in Awake, so later moves of a pointer are ignored.
    /// </summary>
    private Vector3[] _cached;

    private bool _isEnabled;
    
    private bool _fullMode = true;

    public bool IsEnabled { get { return _isEnabled; } }

    public event System.Action<SceneInfo> OnLoadedScene;

    public event System.Action<SceneInfo> OnUnloadedScene;
    
    public void SetEnabledState(bool state)
    {
        _isEnabled = state;
    }

    public void SetFullMode(bool state)
    {
        _fullMode = state;
    }

    public void Load(int index)
    {
        Enable(index);
    }

    private void Awake()
    {
        CachePositions();
    }

    /// <summary>
    /// Waits frame by frame for GameData's player, then follows it, replacing any target set in the
    /// inspector.
    /// </summary>
    private IEnumerator Start()
    {
        while (GameData.instance.curPlayer == null)
        {
            yield return null;
        }

        _target = GameData.instance.curPlayer.transform;
    }
    
    private void CachePositions()
    {
        _cached = new Vector3[_scenes.Length];
        for (int i = 0; i < _cached.Length; i++)
        {
            _cached[i] = _scenes[i].Pointer.position;
        }
    }
    
    private void Update()
    {
        if (_target == null || !_isEnabled)
        {
            return;
        }

        // A distance exactly equal to the threshold counts as near. A scene still loading is not
        // unloaded when the player leaves, because Disable needs IsLoaded. It finishes and is
        // unloaded on the next frame.
        if (_fullMode)
        {
            for (int i = 0; i < _cached.Length; i++)
            {
                Vector3 pos = _cached[i];
                float dist = Vector3.Distance(pos, _target.position);
                if (dist <= _threshold)
                {
                    Enable(i);
                }

                if (dist > _threshold)
                {
                    Disable(i);
                }
            }
        }
        foreach (SceneInfo info in _scenes)
        {
            if (info.Async != null && info.IsLoading)
            {
                info.ProgessLoading = info.Async.progress * 100;
                // Unity holds progress at 0.9 while activation is disallowed, so this check is
                // what lets the scene finish. For example, progress 0.9 shows 90 and activates the
                // scene. Clearing IsLoading makes OnLoadedScene fire once per load.
                if (info.Async.isDone || info.Async.progress > 0.89f)
                {
                    info.IsLoaded = true;
                    info.IsActive = true;
                    info.IsLoading = false;
                    info.Async.allowSceneActivation = true;
                    LoadedScene(info);
                }
            }
        }
    }

    private void Enable(int index)
    {
        // This guard lets Update call Enable every frame without starting a second load for the
        // same scene.
        if (_scenes[index].IsLoaded || _scenes[index].IsLoading)
        {
            return;
        }

        _scenes[index].IsLoading = true;
        StartCoroutine(LoadScene(_scenes[index]));
    }

    private void Disable(int index)
    {
        if (!_scenes[index].IsLoaded)
        {
            return;
        }

        UnloadScene(_scenes[index]);
    }

    private void UnloadScene(SceneInfo info)
    {
        // Flags are cleared before the unload so the scene can be loaded again on the next
        // approach.
        info.IsActive = false;
        info.IsLoaded = false;
        SceneManager.UnloadScene(info.SceneName);

        UnloadedScene(info);
    }

    private void LoadedScene(SceneInfo sceneInfo)
    {
        OnLoadedScene?.Invoke(sceneInfo);
    }
    
    private void UnloadedScene(SceneInfo sceneInfo)
    {
        OnUnloadedScene?.Invoke(sceneInfo);
    }

    private IEnumerator LoadScene(SceneInfo info)
    {
        info.Async = SceneManager.LoadSceneAsync(info.SceneName, LoadSceneMode.Additive);
        // Activation is disallowed so the scene stays pending until Update releases it.
        info.Async.allowSceneActivation = false;

        yield return info.Async;
    }

    /// <summary>
    /// Editor helper that rebuilds _scenes from every Transform under this object except those
    /// named "StreamingPoints". The array is sized for all but one of them.
    /// </summary>
    [ContextMenu("Find and add to list")]
    private void FindAndAddToList()
    {
        string initialPointName = "StreamingPoints";
        string sceneName = "Block";
        Transform[] transforms = GetComponentsInChildren<Transform>();
        _scenes = new SceneInfo[transforms.Length - 1];
        int index = 0;
        foreach (Transform t in transforms)
        {
            if (!t.name.Equals(initialPointName))
            {
                SceneInfo sceneInfo = new SceneInfo();
                // A child named "07" maps to the scene "Block07".
                sceneInfo.SceneName = sceneName + t.name;
                sceneInfo.Pointer = t;
                _scenes[index] = sceneInfo;
                index++;
            }
        }
    }

    [System.Serializable]
    public class SceneInfo
    {
        public string SceneName;
        public Transform Pointer;
        public AsyncOperation Async;
        public float ProgessLoading;

        public bool IsLoaded;
        public bool IsLoading;
        public bool IsActive;
    }
}
