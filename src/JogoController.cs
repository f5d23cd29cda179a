/*
 * Runs a round of the card game, tracking one or two players, whose turn it is and when the round
 * ends. Update starts the round once each time GameManager.NewGame is set, then clears the flag.
 * The card panel calls SetPlayerPoints on a match, SetNextPlayerTurn on a miss in two-player mode,
 * and SetEndGame after the last pair. SetEndGame stores the time or winner in GameManager and
 * loads the result scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class JogoController : MonoBehaviour
{
    public static JogoController instance;
    public GameObject[] _Player;

    public GameManager gameManager;
    public AudioManager audioManager;
    public _Timer _timer;

    private float _tempoFloatMax;
    private bool _isTwoPlayers;
    private bool _isPlayerOneTurn = true;

    public Image seta1;
    public Image seta2;

    public float _TempoFloatMax { get => _tempoFloatMax; }
    public bool _IsTwoPlayers { get => _isTwoPlayers; }

    public bool _IsPlayerOneTurn { get => _isPlayerOneTurn; set => _isPlayerOneTurn = value; }
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Replaces the inspector prefab references with the live singletons, instantiating a
        // prefab only when none exists yet.
        if (GameManager.instance == null)
        {
            gameManager = Instantiate(gameManager);
        }
        else {
            gameManager = GameManager.instance;
        }

        if (AudioManager.instance == null)
        {
            audioManager = Instantiate(audioManager);
        }
        else {
            audioManager = AudioManager.instance;
        }
    }

    void Start()
    {
    }

    private void StartGame() {
        string whichMusicIsPlaying = AudioManager.instance.WhichMusicIsPlaying();
        // Restarts the game music only when a different track is playing, so a replay keeps the
        // current music running.
        if (whichMusicIsPlaying != audioManager._musicaJogo.name) {
            AudioManager.instance.TocarMusicaJogo();
        }

        _tempoFloatMax = GameManager.instance._GetMaxTimer();

        // Two-player mode is read from GameManager here, and this value later decides turn changes
        // and countdown resets.
        _isTwoPlayers = gameManager._TipoDeJogo == (int)_tipoDeJogoEnum.doisJogadores;

        _timer.LateStart();

        // Logs a message instead of throwing when _Player has fewer than two entries.
        try
        {
            _Player[1].SetActive(_isTwoPlayers);
        }
        catch
        {
            Debug.Log("Index out of bounds.");
            Debug.Log("Set Game objects on Inspector.");
        }
    }

    void Update()
    {
        // Result scenes set NewGame when they reload Jogo, so each new round runs StartGame once.
        if (gameManager.NewGame) {
            StartGame();
            gameManager.NewGame = false;
        }
    }

    public void SetEndGame(bool isEndGame) {
        if (isEndGame) {
            // Pauses the timer before reading it, so the recorded value stops at the end of play.
            _timer._TogglePause();
            AudioManager.instance.PararMusicaAnterior();
            switch (GameManager.instance._TipoDeJogo)
            {
                case (int)_tipoDeJogoEnum.porTempo:
                    // In timed mode the timer's current value becomes the final time used for
                    // ranking.
                    GameManager.instance._PlayerFinalTime = _timer._TempoFloat;
                    SceneManager.LoadScene("VencedorTempo");
                    break;
                case (int)_tipoDeJogoEnum.doisJogadores:
                    // Define globalmente o vencedor
                    int player1 = _Player[0].GetComponent<Player>().Points;
                    int player2 = _Player[1].GetComponent<Player>().Points;

                    // The winner is stored as 0 for player one, 1 for player two and 2 for a tie;
                    // the winner scene reads these values.
                    if (player1 > player2)
                    {
                        GameManager.instance._PlayerWinner = 0;
                    }
                    else if (player1 < player2)
                    {
                        GameManager.instance._PlayerWinner = 1;
                    }
                    else { // player1 == player2
                        GameManager.instance._PlayerWinner = 2;
                    }

                    SceneManager.LoadScene("Vencedor2Jogadores");
                    break;
                default:
                    break;
            }
        }
    }

    public void SetPlayerPoints() {
        // Index 0 is player one, and it becomes 1 on player two's turn, so the match is credited
        // to whoever is playing.
        int nPlayer = 0;
        if (!_isPlayerOneTurn)
        {
            nPlayer++;
        }
        _Player[nPlayer].GetComponent<Player>().SetNewMatch();
        // In two-player mode the countdown restarts after a match, so the same player gets a full
        // turn again.
        if (_isTwoPlayers)
        {
            _timer._ResetRegressive();
        }
    }

    /// <summary>
    /// Flips the turn, shows only the current player's arrow and restarts the countdown.
    /// </summary>
    public void SetNextPlayerTurn() {
        _isPlayerOneTurn = !_isPlayerOneTurn;
        seta1.GetComponent<CanvasGroup>().alpha = _isPlayerOneTurn ? 1 : 0;
        seta2.GetComponent<CanvasGroup>().alpha = _isPlayerOneTurn ? 0 : 1;
        _timer._ResetRegressive();

        if (_isPlayerOneTurn)
        {
            Debug.Log($"Change to Player1");
        }
        else
        {
            Debug.Log($"Change to Player2");
        }
        
    }

}
