/*
 * Shows the two-player result read from GameManager, then offers either a new round or a return to
 * the opening scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VencedorDoisJogadoresController : MonoBehaviour
{
    [SerializeField] private GameManager gameManager;
    [SerializeField] private Text jogadorTxt;
    private string defaultText = "Jogador ";

    private void Awake()
    {
        if (GameManager.instance == null)
        {
            gameManager = Instantiate(gameManager);
        }
        else
        {
            gameManager = GameManager.instance;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Winner 2 means a tie, while 0 or 1 shows "Jogador 1" or "Jogador 2".
        if (gameManager._PlayerWinner == 2)
        {
            jogadorTxt.text = "Empate!";
        }
        else {
            jogadorTxt.text = defaultText + (gameManager._PlayerWinner + 1) ;
        }

        // The winner resets to -1 so a later screen does not reuse this result.
        gameManager._PlayerWinner = -1;
    }

    public void OnClickJogarNovament(bool isFullReset = false) {
        GameManager.instance._ResetGameData(isFullReset);
        if (isFullReset) {
            SceneManager.LoadScene("AberturaMemoria");
        }
        else
        {
            SceneManager.LoadScene("Jogo");
            // NewGame is set so that JogoController runs StartGame once in the loaded scene.
            GameManager.instance.NewGame = true;
        }
    }
}
