/*
 * Fills one quest panel from the QuestController by its id. Start sets localization keys, reward
 * labels and one icon per reward item, and Update refreshes the progress text and keys every
 * frame. The claim button forwards to ClaimRewards.
 */
using TMPro;
using UnityEngine;

public class QuestDisplay : MonoBehaviour
{

    public QuestController qc;
    public int id;
    public TextMeshProUGUI nameLabel;
    public TextMeshProUGUI objectiveLabel;
    public TextMeshProUGUI progressLabel;
    public TextMeshProUGUI goldLabel;
    public TextMeshProUGUI xpLabel;
    public GameObject claimButtonGO;
    public Transform rewardParent;

    public GameObject itemRewardPrefab;

    public void ClaimClicked() {
        qc.ClaimRewards(id);
    }
    
    void Start()
    {
        nameLabel.GetComponent<Localization.UILocalization>().Key = qc.GetQuest(id).titleID;
        objectiveLabel.GetComponent<Localization.UILocalization>().Key = qc.GetQuest(id).objectiveID;
        progressLabel.text = qc.currentProgress[id] + "/" + qc.GetQuest(id).neededCount;
        goldLabel.text = "+" + qc.GetQuest(id).goldReward;
        xpLabel.text = "+" + qc.GetQuest(id).xpReward;
        // One reward icon is made per item reward id, with scale reset because SetParent keeps
        // world scale.
        for (int i = 0; i < qc.GetQuest(id).itemRewardIds.Length; i ++) {
            GameObject rewardGO;
            rewardGO = Instantiate(itemRewardPrefab,Vector3.zero,Quaternion.identity);
            rewardGO.transform.SetParent(rewardParent);
            rewardGO.transform.localScale = Vector3.one;
            rewardGO.GetComponent<RewardItem>().itemImage.sprite = qc.itemMan.Get(qc.GetQuest(id).itemRewardIds[i]).image;
        }

        // Only direct children of the claim button that carry a UILocalization get the claim key.
        foreach (Transform child in claimButtonGO.transform) {
            if (child.GetComponent<Localization.UILocalization>()) {
                child.GetComponent<Localization.UILocalization>().SetKey("claim");
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Shows current over needed, e.g. 3/10.
        progressLabel.text = qc.currentProgress[id] + "/" + qc.GetQuest(id).neededCount;
        nameLabel.GetComponent<Localization.UILocalization>().SetKey(qc.GetQuest(id).titleID);
        objectiveLabel.GetComponent<Localization.UILocalization>().SetKey(qc.GetQuest(id).objectiveID);
    }
}
