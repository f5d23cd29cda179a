/*
 * Runs the opening scene. In Awake it instantiates the GameManager prefab when no
 * GameManager.instance exists yet, so the rest of the class can use the singleton. Start wires the
 * two mode buttons, found by name, to SetTipoDeJogo and runs a coroutine that scales and fades the
 * canvas group in. SetTipoDeJogo stores the chosen mode on the shared GameManager, flags a new
 * game and loads the next scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class AberturaController : MonoBehaviour
{
    public GameManager gameManager;
    public CanvasGroup canvasGroup;
    string nextScene = "Dificuldade";

    void Awake()
    {
        if (GameManager.instance == null)
        {
            Instantiate(gameManager);
        }
    }

    void Start()
    {
        SetButtonListeners();
        StartCoroutine(CorotineFadeIn());
    }

    public void SetTipoDeJogo(int tipo)
    {
        // Relies on Awake having made sure GameManager.instance exists before any button can be
        // clicked.
        GameManager.instance._TipoDeJogo = tipo;
        GameManager.instance.NewGame = true;
        Debug.Log("Tipo de jogo:" + GameManager.instance._TipoDeJogo);
        SceneManager.LoadScene(nextScene);
    }

    /// <summary>
    /// Cria as ações dos botões desta cena.
    /// </summary>
    void SetButtonListeners()
    {
        Button[] buttons = FindObjectsOfType<Button>();

        foreach (Button button in buttons)
        {
            // tipo is declared inside the loop so each lambda captures its own copy, and buttons
            // with any other name get no listener.
            int tipo = -1;

            if (button.name == "btJogarPorTempo")
            {
                tipo = (int)_tipoDeJogoEnum.porTempo;
                button.onClick.AddListener(() => SetTipoDeJogo(tipo));
            }
            else if (button.name == "btDoisJogadores")
            {
                tipo = (int)_tipoDeJogoEnum.doisJogadores;
                button.onClick.AddListener(() => SetTipoDeJogo(tipo));
            }
        }
    }

    IEnumerator CorotineFadeIn()
    {
        // Waiting for the end of the frame lets the first frame render before the tween is built.
        yield return new WaitForEndOfFrame();

        Transform transform = canvasGroup.gameObject.GetComponent<Transform>();

        var mySequence = DOTween.Sequence();
        mySequence.Append(
            transform.DOScale(new Vector3(1, 1, 1), 1f).SetEase(Ease.OutBack)
            );
        mySequence.Join(canvasGroup.DOFade(1, 1f));
        // The 1-second delay goes before the scale and fade, which run together for 1 second, so
        // ChangeCanvasGroup fires after about 2 seconds.
        mySequence.PrependInterval(1f);
        mySequence.AppendCallback(ChangeCanvasGroup);
    }

    void ChangeCanvasGroup()
    {
        // Clicks reach the canvas group only from here, after the intro animation has finished.
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
    }
}
