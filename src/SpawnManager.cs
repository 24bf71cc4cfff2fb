using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of NPC traffic cars for WorldManager. SpawnNPC hands out an inactive car (a pooled one or a
/// new copy of a random prefab); the caller places and activates it. DespawnNPC takes it back.
/// </summary>
public class SpawnManager : MonoBehaviour {

    public static SpawnManager instance;

    public List<GameObject> NPCPrefabs = new List<GameObject>();

    private List<GameObject> pool = new List<GameObject>();

    void Awake()
    {
        if (instance != null)
            return;
        instance = this;
    }

    public GameObject SpawnNPC()
    {
        GameObject npc;
        if (pool.Count > 0) {
            int index = Random.Range(0, pool.Count);
            npc = pool[index];
            pool.RemoveAt(index);
        } else {
            npc = Instantiate(NPCPrefabs[Random.Range(0, NPCPrefabs.Count)], transform);
        }
        npc.SetActive(false);
        return npc;
    }

    public void DespawnNPC(GameObject npc)
    {
        npc.SetActive(false);
        if (!pool.Contains(npc))
            pool.Add(npc);
    }
}
