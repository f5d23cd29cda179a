// Builds in code each scene that the scripts expect, as the Unity editor had saved it: the objects and
// components they look up, serialized values, templates for prefabs and the buttons' persistent calls.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each method builds one scene as the scripts find it. Fields are filled directly or, by name,
/// through Set; prefabs become templates; buttons get persistent listeners named by method.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// LoadScene and RequestScene know only the names added here, and RequestScene logs an error
    /// for any other.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("AberturaMemoria", AberturaMemoria);
        Engine.AddScene("Dificuldade", Dificuldade);
        Engine.AddScene("Jogo", Jogo);
        Engine.AddScene("VencedorTempo", VencedorTempo);
        Engine.AddScene("InsertName", InsertName);
        Engine.AddScene("Placar", Placar);
        Engine.AddScene("Vencedor2Jogadores", Vencedor2Jogadores);
        Engine.AddScene("Forca", Forca);
        Engine.AddScene("Basics", Basics);
        Engine.AddScene("Sequences", Sequences);
    }

    static void AberturaMemoria()
    {
        GameObject canvas = New("Canvas");
        Label(canvas, "Titulo", "Jogo da Memória: Placas de Trânsito");
        GameObject menu = New("Menu", canvas);
        // The menu starts invisible, unclickable and at zero scale. Refusal therefore turns down
        // clicks on its buttons until this CanvasGroup becomes interactable and takes raycasts
        // again.
        CanvasGroup menuGroup = Group(menu, 0, false);
        menu.transform.localScale = new Vector3(0, 0, 0);
        AberturaController abertura = New("AberturaController").AddComponent<AberturaController>();
        // The controller gets a template, not a live object. Templates are never found, woken or
        // updated; only their clones run.
        abertura.gameManager = GameManagerTemplate();
        abertura.canvasGroup = menuGroup;
        AudioStaticBridge bridge = Bridge(AudioManagerTemplate());
        // Only the click sound is wired to these two buttons here.
        Listen(NewButton("btJogarPorTempo", menu, "Jogar por tempo"), bridge, "_SoundClick");
        Listen(NewButton("btDoisJogadores", menu, "Dois jogadores"), bridge, "_SoundClick");
        Button som = NewButton("btSom", menu, null);
        btSomController somController = som.gameObject.AddComponent<btSomController>();
        Set(somController, "soundEnable", Sprite("somLigado"));
        Set(somController, "soundDisable", Sprite("somDesligado"));
        // btSom gets two listeners, one on the bridge and one on its own btSomController, so a
        // single click calls both methods.
        Listen(som, bridge, "_ToggleAudioActive");
        Listen(som, somController, "ToggleSprite");
        Button placar = NewButton("btPlacar", menu, "Placar");
        Listen(placar, placar.gameObject.AddComponent<TrocaCena>(), "Trocacena", "Placar");
        GameObject painel = New("PainelSair", canvas);
        // The exit panel starts hidden and unclickable like the menu. The same group goes to
        // TrocaPainel, whose MostrarPainel and EsconderPainel the Sair and Não buttons call.
        CanvasGroup painelGroup = Group(painel, 0, false);
        InputListener listener = painel.AddComponent<InputListener>();
        TrocaPainel troca = painel.AddComponent<TrocaPainel>();
        troca.fade = 0.5f;
        troca.CG = painelGroup;
        Label(painel, "Pergunta", "Deseja sair?");
        Listen(NewButton("btSim", painel, "Sim"), listener, "Quit");
        Listen(NewButton("btNao", painel, "Não"), troca, "EsconderPainel");
        Listen(NewButton("btSair", menu, "Sair"), troca, "MostrarPainel");
    }

    /// <summary>
    /// The three difficulty buttons get no persistent listeners here; the controller receives their
    /// holder.
    /// </summary>
    static void Dificuldade()
    {
        GameObject canvas = New("Canvas");
        GameObject holder = New("Dificuldades", canvas);
        NewButton("btFacil", holder, "Fácil");
        NewButton("btMedio", holder, "Médio");
        NewButton("btDificil", holder, "Difícil");
        DificuldadeController dificuldade = New("DificuldadeController").AddComponent<DificuldadeController>();
        dificuldade.gameManager = GameManagerTemplate();
        dificuldade.dificuldadeHolder = holder;
        Voltar(canvas);
    }

    static void Jogo()
    {
        GameObject canvas = New("Canvas");
        JogoController jogo = New("JogoController").AddComponent<JogoController>();
        jogo.gameManager = GameManagerTemplate();
        jogo.audioManager = AudioManagerTemplate();
        // Two player objects with PlayerNum 1 and 2, each with a name label and a match counter
        // that starts at "0".
        jogo._Player = new[] { NewPlayer(canvas, 1), NewPlayer(canvas, 2) };
        // The first arrow starts fully visible and the second at alpha 0.
        jogo.seta1 = NewArrow(canvas, "seta1", 1);
        jogo.seta2 = NewArrow(canvas, "seta2", 0);
        _Timer timer = New("Timer", canvas).AddComponent<_Timer>();
        timer._timerTxt = timer.gameObject.AddComponent<Text>();
        jogo._timer = timer;
        AudioStaticBridge bridge = Bridge(jogo.audioManager);

        GameObject significado = New("Significado", canvas);
        SignificadoController significadoController = significado.AddComponent<SignificadoController>();
        significadoController.CG = Group(significado, 0, false);
        significadoController.fadeDuration = 0.5f;
        significadoController.significadoText = Label(significado, "SignificadoTxt", "");
        Set(significadoController, "timer", timer);

        GameObject pausa = New("PainelPausa", canvas);
        PanelBlockClick block = pausa.AddComponent<PanelBlockClick>();
        Label(pausa, "PausaTxt", "Pausa");
        Button continuar = NewButton("btContinuar", pausa, "Continuar");
        // btContinuar and btPausa both toggle the pause panel, and they pass false and true
        // respectively to _ToggleMusicPause.
        Listen(continuar, block, "OnClickToggleActive");
        Listen(continuar, bridge, "_ToggleMusicPause", false);
        // The pause panel is inactive at start, so Find cannot reach btContinuar until something
        // activates the panel.
        pausa.SetActive(false);
        Button btPausa = NewButton("btPausa", canvas, "Pausa");
        Listen(btPausa, block, "OnClickToggleActive");
        Listen(btPausa, bridge, "_ToggleMusicPause", true);

        GameObject tabuleiro = New("Tabuleiro", canvas);
        PanelCartasController cartas = tabuleiro.AddComponent<PanelCartasController>();
        cartas.jogoController = jogo;
        // The card is built as a root object with an Image and a Button, then made a template. The
        // board gets its Card component as cardPrefab, so only clones ever run.
        GameObject carta = New("Carta");
        carta.AddComponent<Image>();
        carta.AddComponent<Button>();
        cartas.cardPrefab = Template(carta.AddComponent<Card>());
        // backSprite is a plain string, not a Sprite.
        cartas.backSprite = "verso";
        Set(cartas, "significadoController", significadoController);
        Set(cartas, "canvasGroup", tabuleiro.AddComponent<CanvasGroup>());
        Set(cartas, "panelblock", pausa);
    }

    static GameObject NewPlayer(GameObject canvas, int number)
    {
        GameObject player = New("Player" + number, canvas);
        player.AddComponent<Player>().PlayerNum = number;
        Label(player, "NomeTxt", "Jogador " + number);
        Label(player, "MatchesTxt", "0");
        return player;
    }

    static Image NewArrow(GameObject canvas, string name, float alpha)
    {
        GameObject seta = New(name, canvas);
        Group(seta, alpha, true);
        Image image = seta.AddComponent<Image>();
        image.sprite = Sprite("seta");
        return image;
    }

    static void VencedorTempo()
    {
        GameObject canvas = New("Canvas");
        VencedorTempoController vencedor = New("VencedorTempoController").AddComponent<VencedorTempoController>();
        vencedor.gameManager = GameManagerTemplate();
        vencedor.datacontroller = DataControllerTemplate();
        Set(vencedor, "txtCongrats", HiddenText(canvas, "txtCongrats", "Parabéns!"));
        Set(vencedor, "txtBestScore", HiddenText(canvas, "txtBestScore", "Você entrou no placar!"));
        vencedor.playerTime = Label(canvas, "playerTime", "");
        GameObject buttons = New("ButtonsHolder", canvas);
        // Both buttons call the same method, passing false for playing again and true for the
        // menu.
        Listen(NewButton("btJogarNovamente", buttons, "Jogar novamente"), vencedor, "OnClickJogarNovament", false);
        Listen(NewButton("btMenu", buttons, "Menu"), vencedor, "OnClickJogarNovament", true);
        // The buttons start inactive, so they cannot be found or clicked until their holder is
        // activated.
        buttons.SetActive(false);
        Set(vencedor, "ButtonsHolder", buttons);
    }

    static Text HiddenText(GameObject canvas, string name, string text)
    {
        Text label = Label(canvas, name, text);
        Group(label.gameObject, 0, true);
        // Zero scale and alpha 0 hide the text, while its group still has interactable and
        // blocksRaycasts set.
        label.transform.localScale = new Vector3(0, 0, 0);
        return label;
    }

    static void InsertName()
    {
        GameObject canvas = New("Canvas");
        Label(canvas, "Instrucao", "Digite seu nome:");
        InputField field = New("InputName", canvas).AddComponent<InputField>();
        InsertNameController insertName = New("InsertNameController").AddComponent<InsertNameController>();
        insertName.gameManager = GameManagerTemplate();
        insertName.datacontroller = DataControllerTemplate();
        Set(insertName, "inputName", field);
        // The letters end with a space, so the keyboard is given 27 characters: the alphabet and a
        // space.
        Keyboard(canvas, field, "QWERTYUIOPASDFGHJKLZXCVBNM ");
        Listen(NewButton("btSalvar", canvas, "Salvar"), insertName, "OnClickSalvar");
    }

    /// <summary>The keys are made by the KeyBoard's context-menu Setup, as the editor made them.</summary>
    static KeyBoard Keyboard(GameObject canvas, InputField field, string letters)
    {
        KeyBoard keyBoard = New("Teclado", canvas).AddComponent<KeyBoard>();
        Set(keyBoard, "inputField", field);
        GameObject keyObject = New("Key");
        keyObject.AddComponent<Image>();
        Key key = keyObject.AddComponent<Key>();
        key.KeyButton = keyObject.AddComponent<Button>();
        key.Letter = Label(keyObject, "Letter", "");
        New("Sombra", keyObject);
        New("Icone", keyObject);
        // active is set to opaque black and inactive to gray. Set writes these fields by name,
        // whether they are public or not.
        Set(key, "active", new Color(0, 0, 0, 1));
        Set(key, "inactive", Color.gray);
        // The Key template's Button calls ClickMe on the same Key.
        Listen(key.KeyButton, key, "ClickMe");
        keyBoard.KeyPrefab = Template(key);
        GameObject icon = New("BackspaceIcon");
        icon.AddComponent<Image>().sprite = Sprite("backspace");
        // The backspace icon is a template of its own and is handed over as a GameObject, not
        // through a component.
        Engine.MakeTemplate(icon);
        keyBoard.backspaceChars = icon;
        keyBoard.Keys = new Key[0];
        keyBoard.Letters = letters;
        // Setup is private and is called by reflection after Keys, Letters and the templates are
        // set. Because the scene is still being built, anything it adds is woken only when
        // LoadScene wakes the whole scene.
        typeof(KeyBoard).GetMethod("Setup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(keyBoard, null);
        return keyBoard;
    }

    static void Placar()
    {
        GameObject canvas = New("Canvas");
        PlacarController placar = New("PlacarController").AddComponent<PlacarController>();
        Set(placar, "dataController", DataControllerTemplate());
        // Each difficulty gets one column with a title and five empty Text slots. The array goes
        // to the field named coluna plus the difficulty, so Facil fills colunaFacil.
        foreach (string dificuldade in new[] { "Facil", "Medio", "Dificil" })
        {
            GameObject coluna = New("Coluna" + dificuldade, canvas);
            coluna.AddComponent<ColunaDificuldadeController>();
            Label(coluna, "Titulo", dificuldade);
            Text[] texts = new Text[5];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = Label(coluna, "Posicao" + (i + 1), "");
            }
            Set(placar, "coluna" + dificuldade, texts);
        }
        Voltar(canvas);
    }

    static void Vencedor2Jogadores()
    {
        GameObject canvas = New("Canvas");
        VencedorDoisJogadoresController vencedor = New("VencedorDoisJogadoresController").AddComponent<VencedorDoisJogadoresController>();
        Set(vencedor, "gameManager", GameManagerTemplate());
        Label(canvas, "Titulo", "Vencedor:");
        Set(vencedor, "jogadorTxt", Label(canvas, "jogadorTxt", ""));
        Listen(NewButton("btJogarNovamente", canvas, "Jogar novamente"), vencedor, "OnClickJogarNovament", false);
        Listen(NewButton("btMenu", canvas, "Menu"), vencedor, "OnClickJogarNovament", true);
    }

    static void Forca()
    {
        GameObject canvas = New("Canvas");
        Label(canvas, "Instrucao", "E: palavra fácil, H: palavra difícil");
        ForcaManager forca = New("ForcaManager").AddComponent<ForcaManager>();
        forca.EasyWords = new[] { "casa", "bola", "gato", "sapo", "placa" };
        forca.HardWords = new[] { "guarda chuva", "semaforo", "cruzamento", "pedestre" };
        AnswerContainer answers = New("Resposta", canvas).AddComponent<AnswerContainer>();
        GameObject slot = New("AnswerLetter");
        AnswerLetter answerLetter = slot.AddComponent<AnswerLetter>();
        answerLetter.Background = slot.AddComponent<Image>();
        answerLetter.LetterText = Label(slot, "LetterText", "_");
        // The answer slot is a template showing _ on a background Image; Letters starts as an
        // empty list.
        answers.AnswerLetterPrefab = Template(answerLetter);
        answers.Letters = new List<AnswerLetter>();
        InputField field = New("Digitadas", canvas).AddComponent<InputField>();
        // Each key's button also calls Guess with its label's text as it stands right after Setup.
        // That string is stored in the listener, so later changes to the label do not change what
        // is guessed.
        foreach (Key key in Keyboard(canvas, field, "ABCDEFGHIJKLMNOPQRSTUVWXYZ").Keys)
        {
            Listen(key.KeyButton, answers, "Guess", key.Letter.text);
        }
    }

    static void Basics()
    {
        // global:: is needed because this class's own Basics and Sequences methods hide the types
        // of the same names.
        global::Basics basics = New("Basics").AddComponent<global::Basics>();
        basics.cubeA = New("cubeA").transform;
        basics.cubeB = New("cubeB").transform;
        // cubeB starts 2 units along x from cubeA, which stays at the origin.
        basics.cubeB.position = new Vector3(2, 0, 0);
    }

    static void Sequences()
    {
        New("Sequences").AddComponent<global::Sequences>().target = New("Cube").transform;
    }

    /// <summary>
    /// With no parent the object is a root, which Roots, Show and LoadScene treat as a unit.
    /// </summary>
    static GameObject New(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform, false);
        return go;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        Text label = New(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// One flag sets both interactable and blocksRaycasts, so a group is either fully clickable or
    /// fails both checks in Refusal.
    /// </summary>
    static CanvasGroup Group(GameObject go, float alpha, bool clickable)
    {
        CanvasGroup group = go.AddComponent<CanvasGroup>();
        group.alpha = alpha;
        group.interactable = clickable;
        group.blocksRaycasts = clickable;
        return group;
    }

    /// <summary>
    /// A null label makes an icon-only button with no Text child, as for btSom. Otherwise the label
    /// is a child named Text.
    /// </summary>
    static Button NewButton(string name, GameObject parent, string label)
    {
        GameObject go = New(name, parent);
        go.AddComponent<Image>();
        if (label != null)
        {
            Label(go, "Text", label);
        }
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// Adds a Voltar button whose TrocaCena call is given the opening scene, AberturaMemoria.
    /// </summary>
    static void Voltar(GameObject canvas)
    {
        Button voltar = NewButton("btVoltar", canvas, "Voltar");
        Listen(voltar, voltar.gameObject.AddComponent<TrocaCena>(), "Trocacena", "AberturaMemoria");
    }

    static void Listen(Button button, Object target, string method, object argument = null) =>
        button.onClick.AddPersistentListener(target, method, argument);

    /// <summary>
    /// Looks up the field on the object's runtime type, public or not. A private field declared
    /// only on a base class is not found, and a missing field makes this line throw a
    /// NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Sprites and clips carry only a name, which is what Show prints.
    /// </summary>
    static Sprite Sprite(string name) => new Sprite { name = name };

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Marks the component's whole object tree as a template and returns the component, so it can
    /// be stored in a prefab field.
    /// </summary>
    static T Template<T>(T component) where T : Component
    {
        Engine.MakeTemplate(component.gameObject);
        return component;
    }

    static GameManager GameManagerTemplate() => Template(New("GameManager").AddComponent<GameManager>());

    static DataController DataControllerTemplate() => Template(New("DataController").AddComponent<DataController>());

    /// <summary>
    /// Two AudioSources on one object, a music volume of 0.5 and named clips, all made into a
    /// template.
    /// </summary>
    static AudioManager AudioManagerTemplate()
    {
        AudioManager audio = New("AudioManager").AddComponent<AudioManager>();
        audio.gameObject.AddComponent<AudioSource>();
        audio.gameObject.AddComponent<AudioSource>();
        audio._musicVolume = 0.5f;
        audio._musicaMenu = Clip("musicaMenu");
        audio._musicaJogo = Clip("musicaJogo");
        audio._sfxCorreto = Clip("sfxCorreto");
        audio._sfxErrado = Clip("sfxErrado");
        audio._sfxViraCarta = Clip("sfxViraCarta");
        audio._sfxClick = Clip("sfxClick");
        return Template(audio);
    }

    static AudioStaticBridge Bridge(AudioManager audioManagerPrefab)
    {
        AudioStaticBridge bridge = New("AudioStaticBridge").AddComponent<AudioStaticBridge>();
        bridge.audiomanager = audioManagerPrefab;
        return bridge;
    }
}
