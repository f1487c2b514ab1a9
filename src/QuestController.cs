/*
 * Tracks quests in arrays indexed by quest id: questActive holds a stage code and currentProgress
 * a count capped at the quest's needed total. Each frame CheckQuestUnlocks advances stages and
 * shows or hides the matching panels, and the notification stays on while anything is claimable.
 * Progress accrues only at stage 1, and ClaimRewards grants rewards before setting the final
 * stage.
 */
using UnityEngine;

public class QuestController : MonoBehaviour
{

    [Header("Controllers")]
    public GoldStats gs;
    public InventoryManager im;
    public ItemManager itemMan;
    public TutorialController tc;
    public SteamAchievements sa;
    
    [Header("Display")]
    public Transform displayParent;
    public QuestDisplay[] displays;
    public GameObject notification;

    [Header("DATA")]
    public Quest[] quests;

    //DATA
    public int[] questActive;
    public int[] currentProgress;

    // Start is called before the first frame update
    void Start()
    {
        // Panels are stored by their own id, not by child order, so a panel id must be below the
        // child count; quests without a panel leave a null slot, hence the checks below.
        displays = new QuestDisplay[displayParent.childCount];
        foreach (Transform child in displayParent) {
            displays[child.GetComponent<QuestDisplay>().id] = child.GetComponent<QuestDisplay>();
        }


    }

    void Update() {
        // Returning early keeps the notification on while anything is claimable; it is turned off
        // only once quest 0 has been claimed.
        if (CheckQuestUnlocks()) {
            notification.SetActive(true);
            return;
        }
        if (questActive[0] > 2) {
            notification.SetActive(false);
        }
    }

    public void AddQuestProgress(int questID, int progressAmount) {
        if (CheckActive(questID)) {
            currentProgress[questID] += progressAmount;
            // Progress is capped at neededCount, e.g. 8 of 10 plus 5 stores 10.
            if (currentProgress[questID] > GetQuest(questID).neededCount) {
                currentProgress[questID] = GetQuest(questID).neededCount;
            }
        }
    }

    public void SetQuestProgress(int questID, int progressAmount) {
        if (CheckActive(questID)) {
            currentProgress[questID] = progressAmount;
            if (currentProgress[questID] > GetQuest(questID).neededCount) {
                currentProgress[questID] = GetQuest(questID).neededCount;
            }
        }
    }

    public bool CheckActive(int questID) {
        bool ret = false;
        if (questActive[questID] == 1) {ret = true;}
        return ret;
    }

    /// <summary>
    /// Matches on the quest's id field rather than its array position; an unknown id falls back to
    /// the first quest.
    /// </summary>
    public Quest GetQuest(int questID) {
        foreach (Quest q in quests) {
            if (q.id == questID) {
                return q;
            }
        }
        return quests[0];
    }

    public void ClaimRewards(int qID) {
        // Nothing is granted unless the inventory reports space for as many items as there are
        // reward ids, so the quest stays claimable.
        if (!im.HasStorageSpace(GetQuest(qID).itemRewardIds.Length)) {
            return;
        }
        else {
            InventoryItem iItem;
            for (int i = 0; i < GetQuest(qID).itemRewardIds.Length; i ++) {
                iItem = new InventoryItem();
                iItem.stacks = 1;
                iItem.id = GetQuest(qID).itemRewardIds[i];
                iItem.color = 0;
                im.AddItem(-1,1,iItem, false);
            }   
            gs.AddGold(GetQuest(qID).goldReward, false);
            gs.AddXP(GetQuest(qID).xpReward);
            // Stage 3 ends the quest: its panel is hidden and quests that require it can start.
            questActive[qID] = 3;

            //TUTORIAL BUTTPU
            if (qID == 0) {tc.ShowTutorial(1);}
            else if (qID == 1) {tc.ShowTutorial(3);}
            else if (qID == 2) {tc.ShowTutorial(4);}
            else if (qID == 4) {tc.ShowTutorial(2);}
            else if (qID == 5) {tc.ShowTutorial(5);}
            else if (qID == 7) {tc.ShowTutorial(7);}
        }
    }

    public bool CheckQuestUnlocks() {
        bool ret = false;
        foreach (Quest q in quests) {
            if (CheckRequirements(q.id)) {
                // Stages advance one step per pass, so a newly unlocked quest shows its panel on
                // the next frame and its claim button a frame after its count is seen as complete.
                switch (questActive[q.id]) {
                    case 0:
                        questActive[q.id] = 1;
                        break;
                    case 1:
                        if (displays[q.id]) { displays[q.id].gameObject.SetActive(true); }
                        if (currentProgress[q.id] >= q.neededCount) {
                            questActive[q.id] = 2;
                        } 
                        break;
                    case 2:
                        if (displays[q.id]) { displays[q.id].claimButtonGO.SetActive(true); }
                        ret = true;
                        break;
                    case 3:
                        if (displays[q.id]) { displays[q.id].gameObject.SetActive(false); }
                        break;
                }
            }
            else {
                if (questActive[q.id] == 0 && displays[q.id]) { displays[q.id].gameObject.SetActive(false); }
            }
        }
        return ret;
    }

    public bool CheckCompleted(int qID) {
        bool ret = false;
        if (questActive[qID] >= 3) {ret = true;}

        return ret;
    }

    public bool CheckRequirements(int qID) {
        bool ret = true;
        Quest q = GetQuest(qID);
        // A quest with no required quests is always unlocked; otherwise every listed quest must be
        // at stage 3 or above.
        for (int i = 0; i < q.reqQuestNums.Length; i ++) {
            if (!CheckCompleted(q.reqQuestNums[i])) {
                ret = false;
                break;
            }
        }
        return ret;
    }
}
