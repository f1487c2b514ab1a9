/*
 * Hides the closeThis object when Close is called.
 */
using UnityEngine;

public class CloseIntroVideo : MonoBehaviour
{
    public GameObject closeThis;
    public void Close()
    {
        closeThis.SetActive(false);
    }

}
