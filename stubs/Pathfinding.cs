// Stand-in for the A* Pathfinding Project (AIPath moving straight to its destination): written from the game's callers.
using UnityEngine;

namespace Pathfinding
{
    /// <summary>
    /// Moves straight at full maxSpeed on x and y, with no path search or acceleration, unlike the
    /// real AIPath.
    /// </summary>
    public class AIPath : MonoBehaviour
    {
        public Vector3 destination = Vector3.positiveInfinity;
        public float maxSpeed = 2f;
        public float endReachedDistance = 0.2f;
        public bool canMove = true;

        bool HasDestination => !float.IsInfinity(destination.x) && !float.IsInfinity(destination.y);
        Vector2 ToDest => (Vector2)destination - (Vector2)transform.position;

        public bool reachedDestination => HasDestination && ToDest.magnitude <= endReachedDistance;
        public Vector3 desiredVelocity => HasDestination && !reachedDestination ? (Vector3)(ToDest.normalized * maxSpeed) : Vector3.zero;

        void Update()
        {
            if (!canMove || !HasDestination || Time.deltaTime <= 0) return;
            var p = transform.position;
            var next = Vector2.MoveTowards(p, destination, maxSpeed * Time.deltaTime);
            transform.position = new Vector3(next.x, next.y, p.z);
        }
    }
}
