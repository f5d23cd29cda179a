/*
 * Builds a board of face-down card pairs and checks each pair the player turns over. Start reads
 * the card count, lists twenty sprite names, spawns the cards in random pairs and then collects
 * them. After each mouse release, checkCards looks for exactly two face-up cards. CardComparison
 * scores them at once, while the Pause coroutine lets the cards react and reopens input later;
 * isComparing and the CanvasGroup block new checks and clicks until then.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelCartasController : MonoBehaviour
{
    public JogoController jogoController;
    public Card cardPrefab;
    public GameObject pilha;
    public GameObject pilha2;

    public string backSprite;
    /// <summary>
    /// An even count taken from the difficulty: 12, 16 or 20 cards.
    /// </summary>
    private int _quantidadeCartas;
    
    private List<string> spriteCardNameList;
    private List<Card> cardList;

    [SerializeField] private SignificadoController significadoController;
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private GameObject panelblock;

    private int _acertos = 0;
    /// <summary>
    /// Set on mouse release and cleared when a check finishes, so only one comparison runs at a
    /// time.
    /// </summary>
    private bool isComparing = false;
    private int _flippedCards = 0;
    private AudioManager _audioManager;
    /// <summary>
    /// Set on a miss in two-player mode so that Pause recolors the card backs after the turn has
    /// changed.
    /// </summary>
    private bool doChangeColor = false;

    public int FlippedCards { get => _flippedCards; set => _flippedCards = value; }


    void Start()
    {
        // Order matters: the count and sprite list must exist before cards spawn, and cards must
        // exist before they are collected.
        SetCardQuantity();
        PopulateSpriteList();
        PopulateCardPanel();
        PopulateCardList();

        _audioManager = FindObjectOfType<AudioManager>();
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0) && !isComparing) {
            isComparing = true;
            checkCards();
        }
    }

    private Card CreateCard() {
        Card myCard = Instantiate(cardPrefab, gameObject.transform);
        // Reparenting with worldPositionStays false keeps the card's local layout under the panel.
        myCard.transform.SetParent(gameObject.transform, false);
        return myCard;
    }
    private void SetCardQuantity() {
        _quantidadeCartas = GameManager.instance._GetCardQuantity();
    }

    private void PopulateCardPanel() {

        List<string> innerSpriteCardNameList = new List<string>();

        // sorteia *1* sprite que pertence ao jogo
        int iMax = _quantidadeCartas / 2;
        // Draws half as many distinct sprites as there are cards; for 16 cards, 8 names come from
        // the 20.
        for (int i = 0; i < iMax; i++) {
            innerSpriteCardNameList.Add(_DrawElements._DrawElementWithDeletion<string>(spriteCardNameList));
        }

        // copia de innerSpriteCardNameList porem sem deletar o elemento
        List<string> innerSpriteCardNameListCopy = new List<string>(innerSpriteCardNameList);

        // drawElementWithDeletion
        for (int i = 0; i < _quantidadeCartas; i++) {
            string spriteName = string.Empty;
            // Even positions draw from the list and odd positions from its copy, so each chosen
            // sprite is drawn once from each list and lands on two cards.
            if (i % 2 == 0) {
                spriteName = _DrawElements._DrawElementWithDeletion<string>(innerSpriteCardNameList);
            }
            else {
                spriteName = _DrawElements._DrawElementWithDeletion<string>(innerSpriteCardNameListCopy);
            }

            Card card = CreateCard();
            card.name = "card" + i.ToString();
            int tipoDeJogoValue = jogoController.gameManager._TipoDeJogo;
            card.SetUp(Resources.Load<Sprite>(spriteName), Resources.Load<Sprite>(backSprite), tipoDeJogoValue);
        }
        
    }

    private void PopulateSpriteList() {
        spriteCardNameList = new List<string>();
        // Builds names placa01 to placa20; numbers below 10 get a leading zero, so 7 gives
        // placa07.
        for (int i = 1; i < 21; i++)
        {
            string spriteName = "placa";
            if (i < 10) {
                spriteName += "0";
            }
            spriteName += i;
            spriteCardNameList.Add(spriteName);
        }

    }

    private void checkCards() {
        List<int> cardsUp = new List<int>();
        for (int i = 0; i < cardList.Count; i++)
        {
            if (cardList[i]._IsFaceUp) {
                cardsUp.Add(i);
            }
        }

        // With two face-up cards, input is blocked and the pair is compared; with fewer, checking
        // is re-enabled for the next release.
        if (cardsUp.Count == 2) {
            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = false;
            // Pause begins with a wait, so CardComparison sets _HasMatch before AfterComparison
            // runs on these cards.
            StartCoroutine(Pause(cardsUp));
            CardComparison(cardsUp);
        }
        else if (cardsUp.Count < 2) {
            isComparing = false;
        }
    }

    /// <summary>
    /// Waits 0.5 s so the second card stays visible, lets each card react to the result, then waits
    /// 0.1 s more before reopening input.
    /// </summary>
    IEnumerator Pause(List<int> cards) {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < cards.Count; i++) {
            cardList[cards[i]].AfterComparison();
        }

        if (doChangeColor) {
            ChangeAllBackColorAtOnce(jogoController._IsPlayerOneTurn);
            doChangeColor = false;
        }

        yield return new WaitForSeconds(0.1f);
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
        isComparing = false;
    }

    private void CardComparison(List<int> cards) {
        Card.DO_NOT = true;
        bool acertou = false;

        Card lastCard = cardList[cards[0]];
        Card clickedCard = cardList[cards[1]];
 
        // _CardName serves as both the sprite resource name and the key for the sign meaning.
        if (lastCard._CardName == clickedCard._CardName)
        {
            acertou = true;
            _acertos++;
            lastCard.SetDisabled(false);
            clickedCard.SetDisabled(false);

            jogoController.SetPlayerPoints();

            // After the last pair, the interval prepended to the sequence delays SetEndGame by 2
            // seconds.
            if (_IsEndGame())
            {
                Sequence mySequence = DOTween.Sequence();
                mySequence
                    .AppendCallback(() =>
                    {
                        jogoController.SetEndGame(true);
                    })
                    .PrependInterval(2);
            }

            significadoController.MostrarSiginificado(lastCard._CardName);
        }
        else if (jogoController._IsTwoPlayers)
        {
            jogoController.SetNextPlayerTurn();
            doChangeColor = true;
        }

        // play error/success sfx
        _audioManager.TocarSfxAcertoErro(acertou);

        for (int i = 0; i < cards.Count; i++) {
            cardList[cards[i]]._HasMatch = acertou;
        }

    }

    private void PopulateCardList() {
        cardList = new List<Card>(GetComponentsInChildren<Card>());
    }

    private bool _IsEndGame() {
        // The game ends when matches reach half the cards; for example, 6 matches for 12 cards.
        int iMax = _quantidadeCartas / 2;
        int clear = iMax - _acertos;
        return (clear == 0);
    }

    /// <summary>
    /// Player one maps to laranja (1) and the other player to azul (2).
    /// </summary>
    private int SetColor(bool isPlayerOne) {
        if (!isPlayerOne) {
            return (int)_calmetecColors.azul;
        }
        return (int)_calmetecColors.laranja;
    }

    private void ChangeAllBackColorAtOnce(bool isPlayerOne) {
        foreach (Card cardController in cardList)
        {
            cardController.ChangePlayer(isPlayerOne);
        }
    }

    /// <summary>
    /// Puts a copy of the matched card on the current player's pile, reusing the pile's first card
    /// or creating one when the pile is empty, with the card's own sprite on both faces.
    /// </summary>
    private void CopyCard(Card card) { 
        GameObject sourcePile = jogoController._IsPlayerOneTurn ? pilha : pilha2;
        Card[] myGOs = sourcePile.GetComponentsInChildren<Card>();

        Card card2copy;
        if (myGOs.Length == 0) {
            card2copy = Instantiate(cardPrefab, sourcePile.transform);
        } else {
            card2copy = myGOs[0];
        }

        card2copy.SetUp(Resources.Load<Sprite>(card._CardName), Resources.Load<Sprite>(card._CardName), 99);
        card2copy.SetDisabled(false);
        card2copy.transform.SetParent(sourcePile.transform, false);
    }
}
