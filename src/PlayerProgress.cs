/*
 * Plain data holder for one player's highest score value.
 */
using UnityEngine;

public class PlayerProgress
{
    public int highestScore;
}
