/*
 * Start and Update have empty bodies, so the component does nothing at runtime.
 */
using UnityEngine;
using TMPro;
using Localization;
using UnityEngine.UI;

public class CraftingStationUI : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
