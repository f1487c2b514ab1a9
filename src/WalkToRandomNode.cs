using UnityEngine;

/// <summary>
/// The customer: visits the sales node of an active table, may go on to another, then walks back
/// to endNode and is destroyed there.
/// </summary>
public class WalkToRandomNode : MonoBehaviour
{
    public Transform endNode;
    public NPCSpawner npcSpawn;
    public SalesController sc;
    public GameObject npcGO;
    public float purchaseNodeChance;
    public EmoteDisplay ed;
    public Pathfinding.AIPath aiPath;
    public int node;
    public bool leaving;

    void Start() {
        WalkToTable();
    }

    void WalkToTable() {
        node = UnityEngine.Random.Range(0, npcSpawn.GetActiveTableNum() + 1);
        aiPath.destination = npcSpawn.sellNodes[node].position;
    }

    void Update() {
        if (aiPath.reachedDestination) {
            if (leaving) {
                Destroy(gameObject);
            }
            else {
                sc.SellRandom(node, this);
                if (UnityEngine.Random.Range(0f, 1f) < purchaseNodeChance) {
                    WalkToTable();
                }
                else {
                    leaving = true;
                    aiPath.destination = endNode.position;
                }
            }
        }
    }
}
