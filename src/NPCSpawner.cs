/*
 * Spawns customer NPCs as children of this object at random intervals and caps the crowd by shop
 * level. Each new NPC gets a random prefab and tint and is wired back to this spawner and the
 * sales controller.
 */
using UnityEngine;

public class NPCSpawner : MonoBehaviour
{
    public SalesController sc;
    public GoldStats gs;
    public GameObject[] npcPrefabs;

    public int npcCount;
    public float timer;
    public float randtime;
    public int maxNpcs;
    public Transform[] sellNodes;
    public Transform[] stations;
    public Color[] npcColors;

    void Update() 
    {   

        maxNpcs = (10) + gs.shopLevel;
        // Live NPCs are counted as child transforms, so each one must stay parented here until it
        // is destroyed.
        npcCount = this.transform.childCount;
        timer += Time.deltaTime;
        if (timer > randtime) {
            timer = 0;
            randtime = UnityEngine.Random.Range(0.1f,5f);
            if (npcCount < maxNpcs) {CreateNPC();}
        }
    }

    /// <summary>
    /// Returns the highest index of an active station, or 0 when none is active.
    /// </summary>
    public int GetActiveTableNum() {
        int tableNum = 0;
        for (int i = 0; i < stations.Length; i ++) {
            if (stations[i].gameObject.activeSelf) {
                tableNum = i;
            }
        }
        return tableNum;
    }

    public void CreateNPC() {
        GameObject npcGO;
        npcGO = Instantiate(npcPrefabs[UnityEngine.Random.Range(0,npcPrefabs.Length)],this.transform.position, Quaternion.identity);
        npcGO.transform.SetParent(this.transform);
        npcGO.GetComponent<WalkToRandomNode>().endNode = this.transform;
        npcGO.GetComponent<WalkToRandomNode>().npcSpawn = this;
        npcGO.GetComponent<WalkToRandomNode>().sc = sc;
        npcGO.GetComponent<WalkToRandomNode>().npcGO.GetComponent<SpriteRenderer>().color = npcColors[UnityEngine.Random.Range(0,npcColors.Length)];
        // Purchase chance falls by 0.0025 per shop level, e.g. level 10 gives 0.2 - 0.025 = 0.175.
        npcGO.GetComponent<WalkToRandomNode>().purchaseNodeChance = 0.2f - 0.0025f * gs.shopLevel;
    }
}
