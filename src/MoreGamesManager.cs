using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Common;

// ShowMoreGames imports this namespace; the screen itself is global, as OnMainMenuQuit imports only
// WelbeVel.Common.
namespace WelbeVel.Advertisements { }

/// <summary>
/// "More games" screen: lists the publisher's other games, set in the inspector, as pooled
/// BannerItems; clicking one opens its store page.
/// </summary>
public class MoreGamesManager : Singleton<MoreGamesManager>
{
    [System.Serializable]
    public class GameEntry
    {
        public string Name;
        public string Message;
        public string URL;
    }

    public GameObject Panel;
    public Transform Content;
    public BannerItem ItemPrefab;
    public List<GameEntry> Games = new List<GameEntry>();

    private ItemPool _pool;
    private readonly List<GameObject> _shown = new List<GameObject>();

    protected override void Awake()
    {
        // The panel belongs to the menu scene.
        dontDestroyOnLoad = false;
        base.Awake();
    }

    public void Show()
    {
        if (_pool == null)
            _pool = new ItemPool { Prefab = ItemPrefab.gameObject };
        foreach (GameObject item in _shown)
        {
            item.SetActive(false);
            _pool.Return(item);
        }
        _shown.Clear();

        foreach (GameEntry game in Games)
        {
            GameObject item = _pool.Get();
            item.transform.SetParent(Content, false);
            item.SetActive(true);
            BannerItem banner = item.GetComponent<BannerItem>();
            banner.GameURL = game.URL;
            banner.NameField.text = game.Name;
            banner.MessageText.text = game.Message;
            _shown.Add(item);
        }
        Panel.SetActive(true);
    }
}
