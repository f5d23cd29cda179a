using UnityEngine;

/// <summary>
/// Persistent singleton holding a top-five time board per difficulty, stored as JSON in PlayerPrefs
/// under "ScoreBoard".
/// </summary>
public class DataController : MonoBehaviour {

    public static DataController instance;

    private DificultScore dificultScore;
    private PlayerProgress playerProgress = new PlayerProgress();

    string dataDirName = "JSON";
    string highScoreFileName = "highscore";

    void Awake()
    {
        // Loaded here, in the instance that stays, so scenes that create this in their Awake can
        // read the board in their Start.
        if (instance == null)
        {
            instance = this;
            LoadGameData();
        }
        else {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }


    /// <summary>
    /// le, da memoria, o rank atual dependendo da dificuldade.
    /// </summary>
    public PlayerRank _GetCurrentRank(int dificuldade)
    {
        // dificuldade must be 0 to 2, the three ranks GenerateScoreBoard builds; anything else
        // throws.
        return dificultScore.playerRanks[dificuldade];
    }

    /// <summary>
    /// escreve, na memoria, o rank atual dependendo da dificuldade
    /// </summary>
    public void _SetCurrentRank(int dificuldade, PlayerRank playerRank) {
		dificultScore.playerRanks[dificuldade] = playerRank;
    }

    public DificultScore _GetCurrentDificultScores()
    {
        return dificultScore;
    }

    public void _SubmitNewPlayerScore(int newScore)
    {
        //If a new score is higher than the last
        //set playerscore to equal new score.
        
        if (newScore > playerProgress.highestScore)
        {
            playerProgress.highestScore = newScore;
        }
    }

    public int _GetHighestPlayerScore()
    {
        return playerProgress.highestScore;
    }

    /// <summary>
    /// Retorna a posição (dentro do rank) deste jogador
    /// </summary>
    /// <param name="finalTime">Player final time.</param>
    /// <param name="dificuldade">Dificuldade do rank.</param>
    public int FindPositionInRank(float finalTime, int dificuldade) {

        PlayerRank playerRank = _GetCurrentRank(dificuldade);

        // 10000 means the time is not below any entry, so it does not enter the board.
        int finalPos = 10000;

        // Scanning bottom-up, the last hit is the smallest index whose time is above finalTime,
        // since lower times rank higher. Example: times 30, 40, 50, 999, 999 and 45.7 give
        // (int)45, which ranks at index 2. A tie goes below the existing entry.
        for(int i = playerRank.playerScores.Length - 1; i > -1; i--) {
            if ((int)finalTime < playerRank.playerScores[i].playerTime ) {
                finalPos = i;
            }
        }

        return finalPos;
    }

    /// <summary>
    /// Registra, na memoria, o novo record do jogador.
    /// </summary>
    /// <param name="finalPos">Final position on rank.</param>
    /// <param name="playerName">Player current name.</param>
    /// <param name="playerTime">Player final time.</param>

    public void SubmitRecordInRank(int finalPos, string playerName, int playerTime, int dificuldade) {
        PlayerRank playerRank = _GetCurrentRank(dificuldade);

        // Inserts at finalPos and pushes later entries down one, so the last entry drops off. With
        // 10000 nothing changes, but the board is still saved.
        for (int i = finalPos; i < playerRank.playerScores.Length; i++)
        {
            int tempTime = playerRank.playerScores[i].playerTime;
            string tempName = playerRank.playerScores[i].playerName;

            playerRank.playerScores[i].playerTime = playerTime;
            playerRank.playerScores[i].playerName = playerName;

            playerTime = tempTime;
            playerName = tempName;
        }

        // escrevendo na memoria
        _SetCurrentRank(dificuldade, playerRank);

        SaveGameData(dificultScore);
    }

    /// <summary>
    /// Load the game data.
    /// </summary>
    void LoadGameData()
    {
        // When there is no saved board, a default one is built and saved.
        if (PlayerPrefs.HasKey("ScoreBoard"))
        {
            string loadedDificultScore = PlayerPrefs.GetString("ScoreBoard");
            dificultScore = JsonUtility.FromJson<DificultScore>(loadedDificultScore);
        } else
        {
            GenerateScoreBoard();
        }
    }

    /// <summary>
    /// Save the game data.
    /// </summary>
    public void SaveGameData(DificultScore newDificultData)
    {
        string jsonString = JsonUtility.ToJson(newDificultData);
        PlayerPrefs.SetString("ScoreBoard", jsonString);
    }

    private void GenerateScoreBoard()
    {
        // 3 difficulties times 5 entries, each "JOGADOR" at 999, so any real time under 999 gets
        // onto the board.
        var PlayerRanks = new DificultScore() { playerRanks = new PlayerRank[3] };


        // dificuldades
        for (int i = 0; i < 3; i++)
        {

            var playerRank = new PlayerRank() { playerScores = new PlayerScore[5] };

            // pontuações
            for (int j = 0; j < 5; j++)
            {
                var playerScore = new PlayerScore()
                {
                    playerName = "JOGADOR",
                    playerTime = 999
                };

                playerRank.playerScores[j] = playerScore;
            }

            PlayerRanks.playerRanks[i] = playerRank;
        }

        dificultScore = PlayerRanks;
        SaveGameData(PlayerRanks);
    }
}
