using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// HUD minimap: the current road block and its neighbours as tiles showing each block's GPSMap
/// sprite, blocks on the GPS route tinted, the map moved so the player arrow stays in the middle.
/// One block is tileSize UI units, as on the WorldMap one block is 200 world units.
/// </summary>
public class GPSMap : MonoBehaviour {

    public static GPSMap instance;

    public Image Tile;
    public RectTransform Container;
    public RectTransform Player;
    public Color RouteColor = Color.green;
    public int tileSize = 100;

    private List<Image> tiles = new List<Image>();
    private RoadBlock shownBlock;

    void OnEnable()
    {
        if (instance != null)
            return;
        instance = this;
    }

    void LateUpdate()
    {
        if (GameData.instance == null || GameData.instance.curBlock == null || !GameData.instance.curPlayer)
            return;
        // WorldManager switches blocks without telling the map, so the change is picked up here.
        if (GameData.instance.curBlock != shownBlock)
            CurBlockChanged();
        Transform player = GameData.instance.curPlayer.transform;
        Vector3 offset = player.position - shownBlock.Pivot.position;
        Container.localPosition = new Vector3(-offset.x, -offset.z, 0) / 200 * tileSize;
        Player.localEulerAngles = new Vector3(0, 0, -player.eulerAngles.y);
    }

    /// <summary>
    /// Rebuilds the tiles around GameData's current block, e.g. after a block change or when the
    /// route changed with a hooked trailer.
    /// </summary>
    public void CurBlockChanged()
    {
        foreach (Image img in tiles)
            Destroy(img.gameObject);
        tiles.Clear();
        shownBlock = GameData.instance.curBlock;
        if (shownBlock == null)
            return;

        List<RoadBlock> blocks = new List<RoadBlock> { shownBlock };
        foreach (RoadBlock b in shownBlock.RoadBlockConnections)
            if (b != null && !blocks.Contains(b))
                blocks.Add(b);

        foreach (RoadBlock block in blocks) {
            GameObject go = Instantiate(Tile.gameObject, Container);
            Image icon = go.GetComponent<Image>();
            Vector3 offset = block.Pivot.position - shownBlock.Pivot.position;
            icon.rectTransform.localPosition = new Vector3(offset.x, offset.z, 0) / 200 * tileSize;
            icon.rectTransform.localEulerAngles = new Vector3(0, 0, -block.transform.eulerAngles.y);
            icon.sprite = block.GPSMap;
            if (GPS.instance != null && GPS.instance.IsOnRoute(block))
                icon.color = RouteColor;
            go.SetActive(true);
            tiles.Add(icon);
        }
        Tile.gameObject.SetActive(false);
    }
}
