/*
 * Only exposes an Image reference for other code to set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardItem : MonoBehaviour
{
    public Image itemImage;
}
