/*
 * Deactivates every object in closethese, then calls sc.Deselect(invNum) if sc is assigned.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour
{
    public int invNum;
    public SelectionController sc;
    public GameObject[] closethese;
    public void Close()
    {
        for (int i = 0; i < closethese.Length; i++)
        {
            closethese[i].SetActive(false);
        }
        if (sc)
        {
            sc.Deselect(invNum);
        }
    }

}
