/*
 * Serializable, so JsonUtility can store the per-difficulty rank array.
 */
using System;

[Serializable]
public class DificultScore {
    public PlayerRank[] playerRanks;
}
