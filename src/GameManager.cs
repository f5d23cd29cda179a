/*
 * Holds game settings and last-round results in one object that persists across scenes. Awake
 * keeps the first instance in a static field and destroys later copies, and Start keeps that
 * object alive through scene loads. Scene controllers read and write the mode, difficulty, winner,
 * final time and rank position through its properties. _ResetGameData clears the round results
 * between games.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameManager to wake. Scene controllers instantiate one from a prefab when
    /// this is still null.
    /// </summary>
    public static GameManager instance = null;

    private int _tipoDeJogo = 0;
    private int _dificuldadeVal = (int)_dificuldadeEnum.facil;

    public int _TipoDeJogo { get => _tipoDeJogo; set => _tipoDeJogo = value; }
    public int _DificuldadeVal { get => _dificuldadeVal; set => _dificuldadeVal = value; }

    private int _playerWinner = -1;

    public int _PlayerWinner { get => _playerWinner; set => _playerWinner = value; }

    private float _playerFinalTime = 999f;
    private int _playerPosition = -1;
    private string _playerName = "player";
    private bool _newGame = true;

    public float _PlayerFinalTime { get => _playerFinalTime; set => _playerFinalTime = value; }
    public int _PlayerPosition { get => _playerPosition; set => _playerPosition = value; }
    public string _PlayerName { get => _playerName; set => _playerName = value; }
    public bool NewGame { get => _newGame; set => _newGame = value; }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public int _GetCardQuantity() {
        // Maps difficulty to card count by enum name. For example, value 1 gives the name "medio",
        // which parses to 16 in _dificuldadeQuantidadeCartas.
        string type = System.Enum.GetName(typeof(_dificuldadeEnum), _dificuldadeVal);
        int nQuantidadeCartas = (int)System.Enum.Parse(typeof(_dificuldadeQuantidadeCartas), type);

        return nQuantidadeCartas;
    }

    public float _GetMaxTimer() {
        // Uses the same name lookup for the timer. "dificil" (2) parses to 10 in
        // _dificuldadeTimerEnum and is returned as 10f.
        string type = System.Enum.GetName(typeof(_dificuldadeEnum), _dificuldadeVal);
        float output = (int)System.Enum.Parse(typeof(_dificuldadeTimerEnum), type);

        return output;
    }

    public void _ResetGameData(bool isFullReset = false) {
        // A full reset also puts the mode back to porTempo. Difficulty, winner and NewGame are
        // left as they are.
        if (isFullReset) {
            _tipoDeJogo = (int)_tipoDeJogoEnum.porTempo;
        }
        _playerFinalTime = 999f;
        _playerPosition = -1;
        _playerName = "player";
    }
}
