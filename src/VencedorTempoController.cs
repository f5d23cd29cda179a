/*
 * Shows the timed-mode result and decides whether the time enters the rank for the current
 * difficulty. Start asks DataController for the rank position. Positions below 6 store the
 * position in GameManager, animate the best-score text and load InsertName after two seconds;
 * other positions show the replay buttons instead. The congratulation text scales in through a
 * DOTween sequence in both cases.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VencedorTempoController : MonoBehaviour
{
    [SerializeField] private Text txtCongrats;
    [SerializeField] private Text txtBestScore;
    public Text playerTime;

    public GameManager gameManager;
    public DataController datacontroller;
    private PlayerRank playerRank;
    private float finalTime;
    private int dificuldade;

    [SerializeField] private GameObject ButtonsHolder;


    private void Awake() {
        if (GameManager.instance == null) {
            Instantiate (gameManager);
        }

        if (DataController.instance == null) {
            Instantiate (datacontroller);
        }
    }

    void Start()
    {
        finalTime = GameManager.instance._PlayerFinalTime;
        dificuldade = GameManager.instance._DificuldadeVal;
        // The time is shown in whole seconds, truncated.
        SetTimeText((int)finalTime);
        int position = DataController.instance.FindPositionInRank(finalTime, dificuldade);
        Debug.LogFormat("Dificuldade: {0} Position: {1}", dificuldade, position);

        Sequence winnerSequence = DOTween.Sequence();
        winnerSequence.Append(txtCongrats.GetComponent<Transform>().DOScale(new Vector3(1, 1, 1), 0.8f).SetEase(Ease.OutBack))
               .PrependCallback(()=> {
                        txtCongrats.GetComponent<CanvasGroup>().alpha = 1;
                    });
        

        // Positions 0 to 5 qualify for the rank, and position 0 also gets the best-score message.
        if (position < 6) {
            GameManager.instance._PlayerPosition = position;
            winnerSequence.PrependCallback(()=> {
                    txtBestScore.GetComponent<CanvasGroup>().alpha = 1;
                })
                    
                .Append(txtBestScore.GetComponent<Transform>().DOScale(new Vector3(1, 1, 1), 0.8f).SetEase(Ease.OutBack))
                .AppendInterval(2) // Intervalo (segundos)
                .AppendCallback(() =>
                {
                    SceneManager.LoadScene("InsertName");
                });

            if (position == 0)
            {
                txtBestScore.text = "Melhor pontuação!";
            }
        }
        else {
           ButtonsHolder.SetActive(true);
        }

        
    }

    /// <summary>
    /// Scans from last to first and keeps the lowest index whose stored time is greater than the
    /// truncated final time, with 10000 meaning no entry is beaten. For example, stored times {20,
    /// 30, 40} and a final time of 25 give 1.
    /// </summary>
    private int FindPositionInRank(float time) {
        int position = 10000;
        for (int i = playerRank.playerScores.Length - 1; i > -1; i--) {
            if ((int)finalTime < playerRank.playerScores[i].playerTime) {
                position = i;
            }
        }
        return position;
    }

    private void ShowCongrats() {
        txtCongrats.GetComponent<CanvasGroup>().alpha = 1;
        txtBestScore.GetComponent<CanvasGroup>().alpha = 1;

    }

    private void SetTimeText(int time) {
        playerTime.text = time.ToString() + " s";
    }

    public void OnClickJogarNovament(bool isFullReset = false) {
        // A full reset returns to the opening scene; otherwise Jogo reloads with NewGame set so
        // the round starts again.
        GameManager.instance._ResetGameData(isFullReset);
        if (isFullReset) {
            SceneManager.LoadScene("AberturaMemoria");
        }
        else
        {
            SceneManager.LoadScene("Jogo");
            GameManager.instance.NewGame = true;
        }
    }
}
