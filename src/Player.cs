/*
 * Counts one player's matched pairs and shows the count in its child Text named MatchesTxt.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{

    private int points = 0;

    public int Points { get => points; }

    public int PlayerNum = 1;

    void Start()
    {}


    void Update()
    {}

    public void SetNewMatch() {
        foreach (Text texto in GetComponentsInChildren<Text>())
        {

            // Points grow once per child named MatchesTxt, so a second such Text would add two per
            // match.
            if (texto.name == "MatchesTxt")
            {
                points += 1;
                texto.text = points.ToString();
            }
        }
    }

    private void ShowPoints() {
        Debug.LogFormat("Player points: {0}", points.ToString());
    }
}
