using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Key : MonoBehaviour {

    [HideInInspector]
    private bool _available = false;

    public Text Letter;

    public Button KeyButton;


    [HideInInspector]
    public KeyBoard keyBoard;

    [SerializeField]
    Color active;

    [SerializeField]
    Color inactive;

    /// <summary>
    /// The setter keeps button interactivity, label colour and the flag in agreement.
    /// </summary>
    public bool Available {
        get{
            return _available;
        }

        set{
            KeyButton.interactable = value;
            Letter.color = value ? active : inactive;
            _available = value;
        }
    }

    /// <summary>
    /// Configura a letra da tecla e elimina a dependencia de chamadas por GetComponent na hora da execucao
    /// </summary>
    public void SetLetter(char letter, KeyBoard board)
    {
        // The label is upper-case, and ClickMe passes this text to UseLetter.
        Letter.text = letter.ToString().ToUpper();
        keyBoard = board;
    }

    /// <summary>
    /// Este metodo eh chamado na hora do click, porem, devido a necessidade de sincronizacao com a animacao o metodo de
    /// click parece apenas servir como um "medidor de tempo" para a funcao do jogo real. O Unity permite que metodos de
    /// controle de UI-Events serem chamados em qualquer monobehaviour apenas sendo necessario que os parametros sejam
    /// instanciados manualmente. Neste caso esta arquitetura faz mais sentido, mas tambem poderia ser levado em 
    /// consideracao a eminencia de chamar um KeyBoardEvent a partir da funcao do proprio teclado
    /// </summary>
    public void ClickMe()
    {
        //Eh comum utilizar uma lib de animacao como o DOTween para criar a sequencia e controlar o tempo
        //A alternativa seria utilizar uma Coroutine que recebe os parametros assim que a coroutine eh chamada
        DOTween.Sequence()
               .AppendCallback(() => keyBoard.UseLetter(Letter.text))
               .AppendCallback(() => SetAvailability(false))
               .AppendInterval(0.15f)
               .AppendCallback(() => SetAvailability(true));
    }

    /// <summary>
    /// Used by ClickMe, which greys the key for 0.15 s after each press and then enables it again.
    /// </summary>
    private void SetAvailability(bool value)
    {
        Available = value;
    }
}
