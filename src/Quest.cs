/*
 * Serializable quest data: title and objective ids, needed count, gold, XP and item rewards, and
 * reqQuestNums.
 */
using System;

[Serializable]
public class Quest {
    public int id;
    public string titleID;
    public string objectiveID;
    public int neededCount;
    public int goldReward;
    public int xpReward;
    public int[] itemRewardIds;
    public int[] reqQuestNums;
}
