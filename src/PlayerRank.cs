/*
 * Serializable rank data, where each rank lists player names with whole-second times.
 */
using System;

[System.Serializable]
public class PlayerRank
{
    public PlayerScore[] playerScores;
}

[System.Serializable]
public class PlayerScore
{
    public string playerName;
    public int playerTime;
}
