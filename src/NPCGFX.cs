/*
 * Flips the sprite each frame to face its path agent's horizontal heading, so idle or near-zero
 * motion faces left.
 */
using UnityEngine;

public class NPCGFX : MonoBehaviour
{
    public Pathfinding.AIPath aiPath;

    // Update is called once per frame
    void Update()
    {
        if (aiPath.desiredVelocity.x >= 0.01f) {
            transform.localScale = new Vector3(1f,1f,1f);
        }
        else {
            transform.localScale = new Vector3(-1f,1f,1f);
        }
    }
}
