/*
 * Follow moves this UI element to the target's screen position seen through cam, plus offset.
 */
using UnityEngine;

public class UIFollowObject : MonoBehaviour
{
    public Transform target;
    public Camera cam;
    public Vector3 offset;

    public void Follow()
    {
        transform.position = cam.WorldToScreenPoint(target.position) + offset;
    }
}
