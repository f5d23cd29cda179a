/*
 * Fills three columns of Text fields, one per difficulty, with the name and time entries from
 * DataController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlacarController : MonoBehaviour
{
    [SerializeField] private AudioManager audioManager;

    [SerializeField] private DataController dataController;
    [SerializeField] private Text[] colunaFacil, colunaMedio, colunaDificil;
    private PlayerRank[] playersRanks;

    private List<Text[]> columnList;

    private void Awake() {
        if (DataController.instance == null) {
            Instantiate (dataController);
        }
    }

    void Start()
    {
        // The order follows the rank index: entry 0 goes to the facil column, 1 to medio and 2 to
        // dificil.
        columnList = new List<Text[]>()
        {
            colunaFacil,
            colunaMedio,
            colunaDificil
        };

        playersRanks = DataController.instance._GetCurrentDificultScores().playerRanks;

        for (int i = 0; i < playersRanks.Length; i++) {

            for (int j = 0; j < playersRanks[i].playerScores.Length; j++) {
                string name = playersRanks[i].playerScores[j].playerName;
                string score = playersRanks[i].playerScores[j].playerTime.ToString();
                // Each line reads like "name - 42s"; a column needs at least as many Text fields
                // as its rank has scores.
                columnList[i][j].text = $"{name} - {score}s";
            }
        }
    }
}
