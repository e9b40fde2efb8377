/*
 * Serializable records that FigSync looks up by name or by platform ID. They hold each
 * leaderboard's score, each DLC item's ownership and each achievement's percent.
 */
using UnityEngine;

[System.Serializable]
public class FigSyncLeaderboardItem
{
    public string name;
    public long score;
    public string description;
    public string appleID;
    public string googlePlayID;
    public string swarmID;
}

[System.Serializable]
public class FigSyncDLCItem
{
    public string name;
    public bool purchased;
    public string description;
    public string appleID;
    public float price;
    public FigSprite sprite;
    public FigMenu updateMenu;
    
    /// <summary>
    /// Set from a non-empty purchase receipt; SaveData does not write it.
    /// </summary>
    public string purchaseToken;
}

[System.Serializable]
public class FigSyncAchievementItem
{
    public string name;
    public float percent;
    public string description;
    public string appleID;
    public string googlePlayID;
    public string swarmID;
}
