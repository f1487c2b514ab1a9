/*
 * Every frame writes the six stats at index id, from strength to luck, into labels 0–5, so
 * statNumLabels needs six entries.
 */
using UnityEngine;
using TMPro;

public class EquipmentStatsDisplay : MonoBehaviour
{
    public int id;
    public CharStats stats;
    public TextMeshProUGUI[] statNumLabels;

    void Update()
    {
        statNumLabels[0].text = "" + stats.strength[id];
        statNumLabels[1].text = "" + stats.dexterity[id];
        statNumLabels[2].text = "" + stats.charisma[id];
        statNumLabels[3].text = "" + stats.wisdom[id];
        statNumLabels[4].text = "" + stats.endurance[id];
        statNumLabels[5].text = "" + stats.luck[id];
    }
}
