/*
 * Unity component that only stores one public integer, type, which can be edited in the Inspector.
 */
using UnityEngine;

public class MineNode : MonoBehaviour
{
    public int type;
}
