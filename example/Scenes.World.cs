// The game scene's world: a road of 200-unit blocks (linked in a chain) with traffic nodes, a gas
// station, street lamps and props; the NPC pool and its car prefab; the streamed "Block<i>"
// scenes; the A* road graph; the GPS rig on the truck, the legacy GPS, the minimap and the world map.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using Assets.Truck_Simulator.Scripts;
using static Example.SceneKit;

namespace Example
{
  public static partial class Scenes
  {
    static T WorldUi<T>(string name, Transform parent) where T : Component
    {
      var go = Make(name, parent);
      var rt = go.AddComponent<RectTransform>();
      return rt as T ?? go.AddComponent<T>();
    }

    static void WorldField(object o, string field, object value)
    {
      var t = o.GetType();
      while (t.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance) == null) t = t.BaseType;
      t.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(o, value);
    }

    /// <summary>The GPS rig every truck carries: route line, seeker, shader plane and the arrow.</summary>
    static void WorldPrefabs()
    {
      if (EngineHost.FindAsset("NPC Car", typeof(GameObject)) == null)
        EngineHost.Prefab("NPC Car", go => { go.AddComponent<NPC>(); Wire(new[] { go }, false); });
      for (int i = 0; i < 4; i++)
      {
        var truck = (GameObject)EngineHost.FindAsset("Truck " + i, typeof(GameObject));
        if (truck.GetComponentInChildren<AStarGps>(true) != null) continue;
        var rig = Make("GPS Route", truck.transform);
        rig.AddComponent<LineRenderer>();
        rig.AddComponent<Seeker>();
        var gps = rig.AddComponent<AStarGps>();
        gps.CanSearch = true;
        WorldField(gps, "_height", 0.5f);
        var plane = Make("GPS plane", rig.transform);
        plane.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "GPS" };
        plane.AddComponent<GPSShader>();
        var arrow = Make("GPS Arrow", rig.transform).AddComponent<GPSArrow>();
        arrow.transform.localPosition = new Vector3(0, 5, 0);
        WorldField(arrow, "RotY", 5f);
      }
    }

    /// <summary>Scenery of one streamed block scene.</summary>
    static void BlockScene(int i)
    {
      var s = Make("Block" + i + " scenery");
      s.transform.position = Object.FindObjectOfType<CullingSystem>().transform.GetChild(i).position;
      var houses = Make("Houses", s.transform, false);
      s.AddComponent<WorldHelper>().Objects = new[] { houses };
      s.AddComponent<Batcher>();
      s.AddComponent<BatcherRuntime>().testingbuttonTexture = new Texture2D(1, 1) { name = "Batch button" };
    }

    static partial void GameWorld(GameManager game)
    {
      WorldPrefabs();
      var root = game.transform;
      var world = Add<WorldManager>("WorldManager", root);
      world.Density = 4;
      world.RoadAtlas = new Material((Shader)null) { name = "RoadAtlas" };
      world.GrassAtlas = new Material((Shader)null) { name = "GrassAtlas" };
      world.MountainAtlas = new Material((Shader)null) { name = "MountainAtlas" };
      world.NormalRoads = new Texture2D(1, 1) { name = "Roads" };
      world.ChristmasRoads = new Texture2D(1, 1) { name = "Roads Christmas" };
      world.NormalGrass = new Texture2D(1, 1) { name = "Grass" };
      world.ChrismasGrass = new Texture2D(1, 1) { name = "Grass Christmas" };
      var road = Sprite.Create(new Texture2D(64, 64) { name = "Road straight" }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));

      // The road: blocks east from the origin, north through Midland 1 (1000,1000), east to
      // Midland 2; each linked to its neighbours, with a lamp (a prop) and a street light, the
      // block's traffic switch mirroring its active state; a gas station in block 11.
      var centres = new List<Vector3>();
      for (int x = 0; x <= 1000; x += 200) centres.Add(new Vector3(x, 0, 0));
      for (int z = 200; z <= 1400; z += 200) centres.Add(new Vector3(1000, 0, z));
      centres.Add(new Vector3(1200, 0, 1400)); centres.Add(new Vector3(1400, 0, 1400));
      // Traffic nodes every 25 units along the road, the outgoing lane on the right, the other
      // lane back; U-turns at the ends. The A* graph is the road's centre line.
      var outgoing = new List<Node>(); var back = new List<Node>(); var points = new List<Vector3>();
      for (int i = 0; i < centres.Count; i++)
      {
        var b = Add<RoadBlock>("Block " + i, root);
        Vector3 dIn = (centres[i > 0 ? i : 1] - centres[i > 0 ? i - 1 : 0]).normalized;
        Vector3 dOut = i < centres.Count - 1 ? (centres[i + 1] - centres[i]).normalized : dIn;
        b.transform.position = centres[i];
        b.transform.rotation = Quaternion.LookRotation(dOut);
        b.Pivot = b.transform;
        b.GPSMap = road;
        var lamp = Add<Destructible>("Lamp", b.transform);
        lamp.transform.localPosition = new Vector3(10, 0, -50);
        var trigger = lamp.gameObject.AddComponent<BoxCollider>();
        trigger.isTrigger = true; trigger.size = new Vector3(1, 6, 1);
        lamp.rigidBody = Add<Rigidbody>("Pole", lamp.transform);
        lamp.rigidBody.isKinematic = true;
        lamp.DestrObject = lamp.rigidBody.transform;
        lamp.myLight = Add<Light>("Lamp light", lamp.rigidBody.transform).gameObject;
        b.DestructibleLights.Add(lamp);
        b.Lights.Add(Add<Light>("Street light", b.transform).gameObject);
        Add<BillBoard>("Sign", b.transform).gameObject.AddComponent<MeshRenderer>();
        Add<EnablerDisabler>("Traffic switch", b.transform).Add(Make("Block " + i + " traffic", root, false));
        world.AllBlocks.Add(b);
        if (i > 0) { b.RoadBlockConnections.Add(world.AllBlocks[i - 1]); world.AllBlocks[i - 1].RoadBlockConnections.Add(b); }
        for (int j = 0; j < 8; j++)
        {
          Vector3 d = j < 4 ? dIn : dOut, p = centres[i] + d * (j < 4 ? -87.5f + 25 * j : 12.5f + 25 * (j - 4)), right = new Vector3(d.z, 0, -d.x) * 4;
          points.Add(p);
          var o = Add<Node>("Node", b.transform); o.transform.position = p + right; outgoing.Add(o);
          var r = Add<Node>("Node", b.transform); r.transform.position = p - right; back.Add(r);
        }
      }
      for (int k = 0; k < outgoing.Count - 1; k++) { outgoing[k].Connections.Add(outgoing[k + 1]); back[k + 1].Connections.Add(back[k]); }
      outgoing[outgoing.Count - 1].Connections.Add(back[back.Count - 1]); back[0].Connections.Add(outgoing[0]);
      // The road graph and the A* car's way, unless already scanned at an earlier load.
      points.AddRange(AStarWay);
      if (Pathfinding.AstarGraph.Count == 0) Pathfinding.AstarGraph.SetPoints(points, 26f);
      // A block at each other campaign city (Odessa 1 and 2, Abilene, Lubbock), off the road.
      foreach (var city in new[] { new Vector3(4000, 0, 2000), new Vector3(4300, 0, 2500), new Vector3(8000, 0, 6000), new Vector3(3000, 0, 8000) })
      {
        var b = Add<RoadBlock>("Block " + world.AllBlocks.Count, root);
        b.transform.position = city;
        b.Pivot = b.transform;
        b.GPSMap = road;
        world.AllBlocks.Add(b);
      }
      int hidden = world.AllBlocks.Count;
      // The career's stops are blocks too (made under the managers).
      foreach (var other in Object.FindObjectsOfType<RoadBlock>()) if (!world.AllBlocks.Contains(other)) world.AllBlocks.Add(other);
      var station = Add<GasStation>("Block Gas Station", world.AllBlocks[11].transform);
      station.transform.localPosition = new Vector3(30, 0, 0);
      world.AllBlocks[11].myGasStations.Add(station);

      Add<SpawnManager>("NPC Pool", root).NPCPrefabs.Add((GameObject)EngineHost.FindAsset("NPC Car", typeof(GameObject)));

      // Streaming: one pointer per block scene "Block<i>"; far scenery shown by distance.
      var culling = Add<CullingSystem>("StreamingPoints", root);
      for (int i = 0; i < centres.Count; i++)
      {
        Make(i.ToString(), culling.transform).transform.position = centres[i];
        int index = i;
        EngineHost.RegisterScene("Block" + i, () => BlockScene(index));
      }
      WorldField(culling, "_threshold", 250f);
      typeof(CullingSystem).GetMethod("FindAndAddToList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(culling, null);
      var occlusion = Add<CustomOcclusion>("Far scenery", root);
      occlusion.Threshold = 300;
      occlusion.Objects = new GameObject[3];
      for (int i = 0; i < 3; i++)
      {
        occlusion.Objects[i] = Make("Tower " + i, occlusion.transform);
        occlusion.Objects[i].transform.position = new Vector3(900, 0, 1100 + 400 * i);
      }

      // Legacy GPS, the minimap and the world map (closed) with its button on the HUD.
      Add<GPS>("GPS", root);
      var hud = game.interfaceManager.transform;
      var mini = WorldUi<GPSMap>("GPSMap", hud);
      mini.Container = WorldUi<RectTransform>("Container", mini.transform);
      mini.Tile = WorldUi<Image>("Tile", mini.Container);
      mini.Player = WorldUi<RectTransform>("Player", mini.transform);
      game.interfaceManager.gpsMap = mini;
      var map = game.interfaceManager.worldMap ?? WorldUi<WorldMap>("WorldMap", hud);
      if (map.GetComponent<CanvasGroup>() == null) map.gameObject.AddComponent<CanvasGroup>();
      map.Container = WorldUi<RectTransform>("Tiles", map.transform);
      map.Tile = WorldUi<Image>("Tile", map.Container);
      map.Location = WorldUi<Image>("Location", map.Container);
      map.GasStation = WorldUi<Image>("GasStation", map.Container);
      map.Sleep = WorldUi<Image>("Sleep", map.Container);
      map.Player = WorldUi<RectTransform>("Player", map.Container);
      map.MissionPickup = WorldUi<Image>("Pickup", map.Container);
      map.MissionEnd = WorldUi<Image>("Destination", map.Container);
      map.GenerateWorldMap();
      Button("Close", map.transform, map.CloseWorldMap);
      map.gameObject.SetActive(false);
      game.interfaceManager.worldMap = map;
      Button("MapButton", hud, game.interfaceManager.OpenWorldMap);
      // The blocks are saved hidden: WorldManager.SetWorld shows those around the truck.
      for (int i = 0; i < hidden; i++) world.AllBlocks[i].gameObject.SetActive(false);
    }
  }
}
