using UnityEngine;

/// <summary>
/// Empty component; nothing here.
/// </summary>
public class InventoryHolder : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
