/*
 * Activates each listed GameObject only while the player is within Threshold of that object's
 * starting position. The check runs every frame once GameData supplies the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomOcclusion : MonoBehaviour
{
    public GameObject[] Objects;
    
    public Transform Player;

    public float Threshold = 1000;
    
    private Vector3[] positionCache;

    private void Awake()
    {
        // Positions are cached in Awake, so an object that moves is still judged by where it
        // started.
        positionCache = new Vector3[Objects.Length];
        for (int i = 0; i < Objects.Length; i++)
        {
            positionCache[i] = Objects[i].transform.position;
        }
    }
    
    private IEnumerator Start()
    {
        while (GameData.instance.curPlayer == null)
        {
            yield return null;
        }

        // This replaces any Player assigned in the inspector.
        Player = GameData.instance.curPlayer.transform;
    }

    private void Update()
    {
        if (Player == null)
        {
            return;
        }
        
        CheckDistance();
    }

    private void CheckDistance()
    {
        for (int i = 0; i < positionCache.Length; i++)
        {
            Vector3 pos = positionCache[i];
            float dist = Vector3.Distance(Player.position, pos);
            // SetActive is called on every object every frame, whatever its current state. With
            // Threshold 1000, a distance of exactly 1000 keeps the object active.
            if (dist <= Threshold)
            {
                Enable(i);
            }

            if (dist > Threshold)
            {
                Disable(i);
            }
        }
    }

    private void Enable(int index)
    {
        Objects[index].SetActive(true);
    }

    private void Disable(int index)
    {
        Objects[index].SetActive(false);
    }
}
