/*
 * Implements a memory-game card on a UI button. Clicking a face-down card calls FlipCard, which
 * toggles its face, updates the flipped count on the parent PanelCartasController and swaps the
 * Image between the face sprite and the tinted back. At most two cards can be face up at once, and
 * the second flip turns off raycasts on the panel's canvas group so no third card can be clicked.
 * The static DO_NOT flag, shared by all cards, blocks the sprite change while set, and
 * AfterComparison clears it and flips the card back. PermanentFlip and SetDisabled make the face
 * the new back, and in two-player games ChangePlayer marks a recolour that Update applies.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour {
    private AudioManager _audioManager;

    [SerializeField] private bool _isFaceUp;

    private bool _hasMatch;

    private bool _initialized;

    [SerializeField] private Sprite _cardBack;

    private Sprite _cardFace;

    private string _cardName;

    private Color _colorBack;
    
    /// <summary>
    /// These are the back colours chosen by SetUpColor: index 0 is blue, 1 is orange and 2 is
    /// green, and any other index gives white.
    /// </summary>
    private static Color orangeCalmetec = new Color(1f, 0.55f, 0.1f, 1f);
    private static Color blueCalmetec = new Color(0.32f, 0.75f, 0.89f, 1f);
    private static Color greenCalmetec = new Color(0.38f, 0.76f, 0.28f, 1f);

    bool isPermanent;

    PanelCartasController _panelCartasController;

    bool isTwoPlayers;

    int currentPlayer;

    /// <summary>
    /// Utilizado para evitar que o jogador vire mais de uma carta de uma so vez
    /// </summary>
    public static bool DO_NOT = false;

    bool playerChanged;

    public bool _IsFaceUp
    {
        get
        {
            return _isFaceUp;
        }
    }

    public bool _HasMatch
    {
        get
        {
            return _hasMatch;
        }
        set
        {
            _hasMatch = value;
        }
    }

    public bool initialized
    {
        get
        {
            return _initialized;
        }
        set
        {
            _initialized = value;
        }
    }

    public Sprite _CardFace
    {
        get
        {
            return _cardFace;
        }
        set
        {
             _cardFace = value;
        }
    }

    public string _CardName
    {
        get { return _cardName; }
        set
        {
            _cardName = value;
            _cardFace = Resources.Load<Sprite>(_cardName);
        }
    }

    public Color _ColorBack
    {
        get { return _colorBack; }
        set
        {
            _colorBack = value;
        }
    }

    private void Start() {
        _isFaceUp = false;
    
        SetButtonListener();
        _panelCartasController = GetComponentInParent<PanelCartasController>();
        _audioManager = FindObjectOfType<AudioManager>();

        // Both values are read once here from the panel's JogoController, and currentPlayer is
        // always 1 or 2.
        isTwoPlayers = _panelCartasController.jogoController.gameManager._TipoDeJogo == (int)_tipoDeJogoEnum.doisJogadores;
        currentPlayer = _panelCartasController.jogoController._IsPlayerOneTurn ? 1 : 2;

    }

    void Update()
    {
        if (isTwoPlayers && playerChanged && !isPermanent)
        {
            SwapCurrentColor();

            playerChanged = false;
        }
    }

    //Método chamado para virar a carta quando o jogador clica nela.
    public void FlipCard()
    {
        //Place a limit that only two cards can be flipped at once.
        if (_panelCartasController.FlippedCards < 2 || (_panelCartasController.FlippedCards == 2 && _isFaceUp))
        {
            // Reached only with fewer than two cards up, or with exactly two up when this card is
            // one of them, so at the limit only turning a card down is allowed.
            _isFaceUp = !_isFaceUp;

            // reproduzi audio correspondente
            _audioManager.TocarSfxViraCarta();

            // Example: with one card up, flipping this one face up takes the count from 1 to 2 and
            // blocks clicks on the panel; flipping either card back drops it to 1.
            _panelCartasController.FlippedCards = _isFaceUp ? _panelCartasController.FlippedCards + 1 : _panelCartasController.FlippedCards - 1;

            //Disable raycast target on all cards
            if (_panelCartasController.FlippedCards == 2)
                _panelCartasController.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
            else if (_panelCartasController.FlippedCards < 2)
                _panelCartasController.gameObject.GetComponentInParent<CanvasGroup>().blocksRaycasts = true;

            // While DO_NOT is set, the face flag and the count still change but the Image keeps
            // its current sprite.
            if (!_isFaceUp && !DO_NOT)
            {
                currentPlayer = _panelCartasController.jogoController._IsPlayerOneTurn ? 1 : 2;

                Debug.Log("Player " + currentPlayer);

                GetComponent<Image>().sprite = _cardBack;
                GetComponent<Image>().color = _colorBack;
            }
            else if (_isFaceUp && !DO_NOT)
            {
                GetComponent<Image>().sprite = _cardFace;
                GetComponent<Image>().color = Color.white;
            }
        }
    }

    public void PermanentFlip()
    {
        // The face now also serves as the back, so turning the card down still shows its face,
        // tinted gray.
        _cardBack = _cardFace;
        _colorBack = Color.gray;

        isPermanent = true;
    }

    /// <summary>
    /// Vira a carta de volta
    /// Utilizado para voltar as cartas para a parte de tras caso elas não sejam iguais
    /// </summary>
    public void AfterComparison()
    {
        // DO_NOT is cleared first so FlipCard updates the sprite; the card must be face up with
        // the count at or below two for FlipCard to act.
        DO_NOT = false;
        FlipCard();
    }

    public void SetUp(Sprite localSprite, Sprite localBackSprite, int localColor) {
        _cardFace = localSprite;
        // _cardName is set directly rather than through _CardName, whose setter would reload the
        // sprite from Resources.
        _cardName = localSprite.name;

        _cardBack = localBackSprite;

        SetUpColor(localColor);

        GetComponent<Image>().sprite = _cardBack;
    }

    public void SetUpColor(int localColor)
    {
        switch (localColor)
        {
            case 0:
                _colorBack = blueCalmetec;
                break;
            case 1:
                _colorBack = orangeCalmetec;
                break;
            case 2:
                _colorBack = greenCalmetec;
                break;
            default:
                _colorBack = Color.white;
                break;
        }

        // SetUpColor also resets the sprite to the back, so a recolour from SwapCurrentColor
        // repaints the whole card.
        GetComponent<Image>().color = _colorBack;
        GetComponent<Image>().sprite = _cardBack;
    }

    //Cria o evento de clique do botão referente a carta.
    void SetButtonListener() {
        Button btn = gameObject.GetComponent<Button>();

        btn.onClick.AddListener(() => OnClick());
    }

    //Caso alguma carta seja clicada e esta esteja de costas para cima, ela será virada com o método FlipCard.
    public void OnClick()
    {
        if (!_IsFaceUp)
        {
            FlipCard();
        }
    }

    public void SetDisabled(bool isClear = false)
    {
        PermanentFlip();

        GetComponent<Image>().raycastTarget = false;

        // With isClear true the button also stops being interactable; the Image stops receiving
        // raycasts either way.
        GetComponent<Button>().interactable = !isClear;
    }

    void SwapCurrentColor()
    {
        if (isTwoPlayers)
        {
            SetUpColor(currentPlayer);
        }
    }

    public void ChangePlayer(bool isPlayerOne)
    {
        // Player one maps to colour index 1 (orange) and player two to 2 (green) when Update calls
        // SetUpColor.
        currentPlayer = isPlayerOne ? 1 : 2;
        
        playerChanged = true;
    }
}
