/*
 * Draws a minimap UI from the scene. GenerateWorldMap clones a template image for each RoadBlock,
 * Location and GasStation found and places each clone. FixedUpdate keeps the player marker moving,
 * and OpenWorldMap only chooses which markers and already generated icons are shown. Every
 * position uses the same mapping: world X and Z divided by 200, then multiplied by tileSize.
 * Templates stay inactive except while they are being cloned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WorldMap : MonoBehaviour {

    public Image Tile;
    public RectTransform Container;
    public RectTransform Player;
    public Image GasStation;
    public Image Sleep;
    public Image Location;
    public Image MissionPickup;
    public Image MissionEnd;
    public List<Image> Tiles = new List<Image>();
    public List<Image> LocationIcons = new List<Image>();
    public List<Image> GasStationIcons = new List<Image>();
    public RoadBlock centerBlock;

    /// <summary>
    /// Pixels per 200 world units: a point at world X 400, Z -200 maps to (2, -1) tiles and (40,
    /// -20) on the map.
    /// </summary>
    private int tileSize = 20;
    private List<RoadBlock> allBlocks = new List<RoadBlock>();


    public void OpenWorldMap()
    {

        // Opening passes the canvas group in the second slot of DoFade; closing passes it in the
        // first.
        FadeManager.instance.DoFade(null, GetComponent<CanvasGroup>(), null);

        // When curMission has a start location, the generic location icons are hidden in favour of
        // mission markers, and the pickup marker shows only while curTrailer equals false.
        if (GameData.instance.curMission.startLocation != null)
        {

            for (int ii = 0; ii < LocationIcons.Count; ii++)
            {
                LocationIcons[ii].gameObject.SetActive(false);
            }
            
            if (GameData.instance.curTrailer == false)
            {
                Vector2 cargoPosition = new Vector2(GameData.instance.curMission.cargoLocation.transform.position.x / 200, GameData.instance.curMission.cargoLocation.transform.position.z / 200);
                MissionPickup.rectTransform.localPosition = cargoPosition * tileSize;
                MissionPickup.gameObject.SetActive(true);
            }
            else
            {
                MissionPickup.gameObject.SetActive(false);
            }
             
            Vector2 endPosition = new Vector2(GameData.instance.curMission.endLocation.transform.position.x / 200, GameData.instance.curMission.endLocation.transform.position.z / 200);
            MissionEnd.rectTransform.localPosition = endPosition * tileSize;
            MissionEnd.gameObject.SetActive(true);
        }
        else
        {
            MissionPickup.gameObject.SetActive(false);
            MissionEnd.gameObject.SetActive(false);
            for (int i = 0; i < LocationIcons.Count; i++)
            {
                LocationIcons[i].gameObject.SetActive(true);
            }
        }
    }

    void FixedUpdate()
    {

        Vector2 playerPos = new Vector2(GameData.instance.curPlayer.transform.position.x / 200, GameData.instance.curPlayer.transform.position.z / 200);

        Player.localPosition = playerPos * tileSize;
        // Unity yaw turns clockwise when seen from above, while a UI Z rotation turns
        // counterclockwise on screen, so the sign is flipped.
        Player.localEulerAngles = new Vector3(0, 0, -GameData.instance.curPlayer.transform.eulerAngles.y);
    }

    public void CloseWorldMap()
    {
        FadeManager.instance.DoFade(GetComponent<CanvasGroup>(), null, null);
    }

    public void GenerateWorldMap()
    {

        tileSize = 20;

        // The template is enabled while cloning so that every clone starts active, and it is
        // disabled again once the tiles are placed.
        Tile.gameObject.SetActive(true);

        //Cleanup
        foreach (Image img in Tiles)
            DestroyImmediate(img.gameObject);
        // DestroyImmediate removes earlier clones at once, so no stale tiles remain when the list
        // is rebuilt in the same call.
        Tiles.Clear();
        allBlocks.Clear();

        RoadBlock[] blocks = FindObjectsOfType(typeof(RoadBlock)) as RoadBlock[];
        foreach (RoadBlock block in blocks)
            allBlocks.Add(block);

        //Spawn icons
        while (Tiles.Count != allBlocks.Count)
        {

            // Tiles was emptied above, so this loop adds exactly one clone per RoadBlock found.
            GameObject img = Instantiate(Tile.gameObject, Vector3.zero, Quaternion.identity) as GameObject;

            img.transform.parent = Tile.transform.parent;
            img.transform.localScale = Tile.transform.localScale;
            img.GetComponent<RectTransform>().sizeDelta = Tile.rectTransform.sizeDelta;

            Tiles.Add(img.GetComponent<Image>());
        }

        if (!centerBlock)
        {
            centerBlock = GetCenterBlock();
        }

        // Without a block at the origin the method returns before any tile is positioned or any
        // location or gas station icon is rebuilt, and the Tile template is left active.
        if (!centerBlock)
        {

            Debug.LogError("No block is at 0, 0, 0!");
            return;
        }

        for (int i = 0; i < allBlocks.Count; i++)
        {

            RoadBlock block = allBlocks[i];
            // Tiles and allBlocks share indexes, so tile i shows block i.
            Image icon = Tiles[i];

            //Block pos/rot
            Vector2 curPos = new Vector2(block.Pivot.position.x / 200, block.Pivot.position.z / 200);
            icon.rectTransform.localPosition = curPos * tileSize;

            // Blocks yawed 0 or 180 keep their angle, while others have 180 subtracted, so a
            // 90-degree block is drawn at -90 and a 270-degree one at 90.
            int r = (Mathf.Abs(Mathf.RoundToInt(block.transform.eulerAngles.y)) == 0 ||
                     Mathf.Abs(Mathf.RoundToInt(block.transform.eulerAngles.y)) == 180)
                ? 0
                : -180;

            icon.rectTransform.localEulerAngles = new Vector3(0, 0, block.transform.eulerAngles.y + r);

            //Block GPS sprite
            icon.sprite = block.GPSMap;
        }

        Tile.gameObject.SetActive(false);

        //Locations
        Location.gameObject.SetActive(true);
        GasStation.gameObject.SetActive(true);



        //Cleanup
        foreach (Image img in LocationIcons)
            DestroyImmediate(img.gameObject);
        LocationIcons.Clear();
        foreach (Image img in GasStationIcons)
            DestroyImmediate(img.gameObject);
        GasStationIcons.Clear();
        //Spawn icons
        Location[] locations = FindObjectsOfType(typeof(Location)) as Location[];
        for (int i = 0; i < locations.Length; i++)
        {

            //Container
            GameObject img = Instantiate(Location.gameObject, Vector3.zero, Quaternion.identity) as GameObject;

            img.transform.parent = Location.transform.parent;
            img.transform.localScale = Location.transform.localScale;

            Image icon = img.GetComponent<Image>();
            LocationIcons.Add(icon);

            //Icon position
            Vector2 curPos = new Vector2(locations[i].transform.position.x / 200, locations[i].transform.position.z / 200);
            icon.rectTransform.localPosition = curPos * tileSize;


        }

        //Gas stations
        GasStation[] gasStations = FindObjectsOfType(typeof(GasStation)) as GasStation[];
        for (int i = 0; i < gasStations.Length; i++)
        {

            //Container
            GameObject img = Instantiate(GasStation.gameObject, Vector3.zero, Quaternion.identity) as GameObject;

            // Gas station icons are parented and scaled like the Location template, not the
            // GasStation one.
            img.transform.parent = Location.transform.parent;
            img.transform.localScale = Location.transform.localScale;

            Image icon = img.GetComponent<Image>();
            GasStationIcons.Add(icon);

            //Icon position
            Vector2 curPos = new Vector2(gasStations[i].transform.position.x / 200, gasStations[i].transform.position.z / 200);
            icon.rectTransform.localPosition = curPos * tileSize;


            img.SetActive(true);
        }
        Location.gameObject.SetActive(false);
        GasStation.gameObject.SetActive(false);
    }


    private RoadBlock GetCenterBlock()
    {

        foreach (RoadBlock b in allBlocks)
        {
            // Vector3 equality allows a tiny tolerance, so a block very close to the origin also
            // counts as the center.
            if (b.transform.position == Vector3.zero)
            {
                return b;
            }
        }

        return null;
    }
}
