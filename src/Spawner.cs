using UnityEngine;

/// <summary>
/// Puts the player's truck at a mission's start: spawns the selected truck when none of ours is in
/// the scene yet, otherwise teleports the one there (with its hooked trailer).
/// </summary>
public class Spawner : MonoBehaviour
{
    // Set to use another truck than the garage's current one.
    public Player PlayerPrefab;

    Player spawned;

    /// <param name="respawn">Replace the truck in the scene by a fresh one.</param>
    public void SpawnOrTeleport(Vector3 position, Vector3 eulerRotation, bool respawn)
    {
        Quaternion rotation = Quaternion.Euler(eulerRotation);
        Player player = GameData.instance.curPlayer;
        if (respawn && spawned != null)
        {
            Destroy(spawned.gameObject);
            spawned = null;
        }

        // curPlayer may still be a prefab (the tutorial truck) or a truck of the previous scene.
        if (spawned == null || player != spawned)
        {
            Player prefab = player != null ? player : PlayerPrefab != null ? PlayerPrefab : Database.instance.AllTrucks[Account.instance.CurrentTruck];
            spawned = Instantiate(prefab, position, rotation);
            GameData.instance.curPlayer = spawned;
            return;
        }

        Transform truck = player.transform;
        if (GameData.instance.curTrailer != null)
        {
            Transform trailer = GameData.instance.curTrailer.transform;
            Quaternion turn = rotation * Quaternion.Inverse(truck.rotation);
            trailer.position = position + turn * (trailer.position - truck.position);
            trailer.rotation = turn * trailer.rotation;
        }
        truck.position = position;
        truck.rotation = rotation;
        Rigidbody body = player.GetComponent<Rigidbody>();
        if (body != null)
        {
            body.velocity = Vector3.zero;
            body.angularVelocity = Vector3.zero;
        }
    }
}
