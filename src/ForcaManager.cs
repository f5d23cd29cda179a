using DG.Tweening;
using UnityEngine;

public class ForcaManager : MonoBehaviour
{

    private static ForcaManager _instance;

    /// <summary>
    /// Looked up in the scene on first access and cached once found.
    /// </summary>
    public static ForcaManager Instance
    {
        get
        {
            //lazy load
            return _instance ?? (_instance = FindObjectOfType<ForcaManager>());
        }
    }

    private AnswerContainer _answerContainer;

    public bool HardMode = false;

    public int Mistakes = 0;

    public string[] EasyWords;

    public string[] HardWords;

    void Start()
    {
        _answerContainer = FindObjectOfType<AnswerContainer>();
    }

    /// <summary>
    /// E starts an easy game and H a hard one.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            HardMode = false;
            StartGame();
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            HardMode = true;
            StartGame();
        }
    }

    /// <summary>
    /// Seleciona, em uma determinada lista, a proxima palavra do jogo
    /// </summary>
    public void StartGame()
    {
        Mistakes = 0;

        // An empty list throws, because Random.Range(0, 0) returns 0.
        string[] array = HardMode ? HardWords : EasyWords;

        int random = Random.Range(0, array.Length);
        // Upper-cased to match the key labels.
        string next = array[random].ToUpper();

        _answerContainer.SetWord(next);
    }

    /// <summary>
    /// Notificacao de que o jogador acertou toda ao palavra
    /// </summary>
    public void OnPlayerWin()
    {
        Debug.Log("Congratulations, you win!");
    }

    /// <summary>
    /// Notificacao de que o jogador errou uma das letras
    /// </summary>
    public void OnPlayerMistake()
    {
        Mistakes++;
        Debug.Log("Mistakes = " + Mistakes);

        // Hints appear at exactly 3 and 6 mistakes, and every mistake past 6 logs a loss.
        if (Mistakes == 3)
        {
            Debug.Log("First Hint is: follow you heart");
        }

        if (Mistakes == 6)
        {
            Debug.Log("Second Hint is: love is the secret");
        }

        if (Mistakes > 6)
        {
            Debug.Log("You lose!");
        }

    }
}
