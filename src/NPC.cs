using UnityEngine;

/// <summary>
/// A traffic car from the SpawnManager pool. It drives from node to node at its block's speed,
/// waits while the truck stands close ahead, and returns to the pool at a dead end or once it is
/// out of range of the player.
/// </summary>
public class NPC : MonoBehaviour {

    public float DespawnDistance = 250f;
    public float StopDistance = 12f;
    public float TurnSpeed = 90f;

    private Node target;
    private float speed;

    public void SetNode(Node node, float speed)
    {
        this.speed = speed;
        transform.position = node.transform.position;
        target = NextNode(node);
        if (target != null)
            transform.LookAt(target.transform.position);
    }

    private Node NextNode(Node node)
    {
        if (node.Connections.Count == 0)
            return null;
        return node.Connections[Random.Range(0, node.Connections.Count)];
    }

    void FixedUpdate()
    {
        if (GameData.instance == null || !GameData.instance.curPlayer || WorldManager.instance == null)
            return;
        Vector3 toPlayer = GameData.instance.curPlayer.transform.position - transform.position;
        if (target == null || toPlayer.sqrMagnitude > DespawnDistance * DespawnDistance) {
            WorldManager.instance.DespawnNPC(this);
            return;
        }
        if (toPlayer.sqrMagnitude < StopDistance * StopDistance && Vector3.Dot(transform.forward, toPlayer) > 0)
            return;

        Vector3 goal = target.transform.position;
        transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.fixedDeltaTime);
        if ((goal - transform.position).sqrMagnitude < 0.01f) {
            target = NextNode(target);
        } else {
            Quaternion look = Quaternion.LookRotation(goal - transform.position);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, look, TurnSpeed * Time.fixedDeltaTime);
        }
    }

    void OnDestroy()
    {
        if (WorldManager.instance != null)
            WorldManager.instance.CheckRemove(this);
    }
}
