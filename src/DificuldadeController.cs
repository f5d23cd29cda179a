/*
 * Runs the difficulty screen. Awake instantiates the GameManager prefab when no instance exists,
 * and Start binds every button under dificuldadeHolder to OnClickDificuldade with a value chosen
 * by the button's name. A value of 0, 1 or 2 is stored in GameManager.instance._DificuldadeVal and
 * the next scene is loaded; any other value is only logged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DificuldadeController : MonoBehaviour
{
    public GameObject dificuldadeHolder;
    public GameManager gameManager;
    string nextScene = "Jogo";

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
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Executada ao clicar em qualquer botão desta tela (dificuldade)
    /// </summary>
    /// <param name="dificuldadeValue">Valor correspondente ao botão clicado.</param>
    public void OnClickDificuldade(int dificuldadeValue)
    {
        if (dificuldadeValue == 0 || dificuldadeValue == 1 || dificuldadeValue == 2)
        {
            GameManager.instance._DificuldadeVal = dificuldadeValue;
            SceneManager.LoadScene(nextScene);
        }
        else
        {
            Debug.LogFormat("Error: Value {0} not expected.", dificuldadeValue);
        }
    }

    /// <summary>
    /// Cria as ações dos botões desta cena.
    /// </summary>
    void SetButtonListeners()
    {
        Button[] buttons = dificuldadeHolder.GetComponentsInChildren<Button>();

        foreach (Button button in buttons)
        {
            // Buttons with other names keep -1, which OnClickDificuldade rejects with a log
            // message; declaring the variable inside the loop gives each lambda its own value.
            int dificuldadeValue = -1;

            if (button.name == "btFacil")
            {
                dificuldadeValue = (int)_dificuldadeEnum.facil;
            }
            else if (button.name == "btMedio")
            {
                dificuldadeValue = (int)_dificuldadeEnum.medio;
            }
            else if (button.name == "btDificil")
            {
                dificuldadeValue = (int)_dificuldadeEnum.dificil;
            }
            else
            {
            }

            button.onClick.AddListener(() => OnClickDificuldade(dificuldadeValue));
        }
    }
}
