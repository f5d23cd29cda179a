/*
 * Drives the memory game's scenes through the SceneTest helpers (Start, Run, Click, Get, TextOf,
 * Pairs, Restart) and checks what the player sees and what GameManager and DataController hold.
 * Each test starts a scene, advances simulated time with "wait" steps and clicks by object name,
 * then asserts on scene names, CanvasGroup alphas, Text contents, card sprites and colours, and
 * the log. The timing checks depend on the wait lengths: a click inside a fade or a reveal is
 * refused, while the same click a moment later is taken. Several tests chain scenes, so state left
 * by one scene is what the next reads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MemoryGameTests : SceneTest
{
    /// <summary>
    /// Face-down card colours: blue in the timed game, orange for the first player and green for
    /// the second in the two-player game.
    /// </summary>
    static readonly Color blue = new Color(0.32f, 0.75f, 0.89f, 1f);
    static readonly Color orange = new Color(1f, 0.55f, 0.1f, 1f);
    static readonly Color green = new Color(0.38f, 0.76f, 0.28f, 1f);

    [Fact]
    public void OpeningAnswersAfterFadeInAndSetsTheMode()
    {
        Start("AberturaMemoria");
        // At 1 s the opening fade is still running, so the click is refused and logged; by 2.5 s
        // in total the Menu group is fully shown and takes clicks.
        Run("wait 1", "click btJogarPorTempo");
        Assert.Contains("btJogarPorTempo takes no clicks", Log);
        Run("wait 1.5");
        Assert.Equal(1, Get<CanvasGroup>("Menu").alpha);
        Assert.True(Music.isPlaying);
        Assert.Equal("musicaMenu", AudioManager.instance.WhichMusicIsPlaying());
        Run("click btJogarPorTempo");
        Assert.Equal("Dificuldade", Engine.SceneName);
        Assert.Equal(0, GameManager.instance._TipoDeJogo);

        Start("AberturaMemoria");
        Run("wait 2.5", "click btDoisJogadores");
        Assert.Contains("Tipo de jogo:1", Log);
        Assert.Equal(1, GameManager.instance._TipoDeJogo);
        Assert.Equal("Dificuldade", Engine.SceneName);
    }

    [Fact]
    public void DifficultyGivesCardsAndSeconds()
    {
        // Each difficulty button maps to a card count and a maximum time, for example btMedio
        // gives 16 cards and 30 s; Restart before each run clears the state kept from the last
        // round.
        foreach ((string button, int cards, float seconds) in new[] { ("btFacil", 12, 60f), ("btMedio", 16, 30f), ("btDificil", 20, 10f) })
        {
            Restart();
            Start("Dificuldade");
            Run("wait 0.1", "click " + button, "wait 0.1");
            Assert.Equal("Jogo", Engine.SceneName);
            Assert.Equal(cards, Object.FindObjectsOfType<Card>().Length);
            Assert.Equal(seconds, GameManager.instance._GetMaxTimer());
        }
        Restart();
        Start("Dificuldade");
        Run("wait 0.1");
        // Value 3 is outside the three levels, so it is logged as an error and the scene does not
        // change.
        Object.FindObjectOfType<DificuldadeController>().OnClickDificuldade(3);
        Run("wait 0.1");
        Assert.Contains("Error: Value 3 not expected.", Log);
        Assert.Equal("Dificuldade", Engine.SceneName);
    }

    [Fact]
    public void TimedGameComparesPairsAndEndsWithTheTime()
    {
        Start("Dificuldade");
        Run("wait 0.1", "click btFacil", "wait 0.1");
        Assert.All(Object.FindObjectsOfType<Image>().Where(i => i.GetComponent<Card>() != null), image =>
        {
            Assert.Equal("verso", image.sprite.name);
            Assert.Equal(blue, image.color);
        });
        Assert.Equal("musicaJogo", AudioManager.instance.WhichMusicIsPlaying());
        var pairs = Pairs();

        // The first two clicks do not match, so a third click is refused while they are shown; the
        // pair stays face up past 0.4 s and is face down again by 0.6 s.
        Click(pairs[0][0]);
        Click(pairs[1][0]);
        Assert.Equal(pairs[1][0]._CardName, pairs[1][0].GetComponent<Image>().sprite.name);
        Click(pairs[2][0]);
        Assert.Contains("takes no clicks", Log);
        Assert.Equal("verso", pairs[2][0].GetComponent<Image>().sprite.name);
        Run("wait 0.4");
        Assert.Equal(pairs[0][0]._CardName, pairs[0][0].GetComponent<Image>().sprite.name);
        Run("wait 0.2");
        Assert.Equal("verso", pairs[0][0].GetComponent<Image>().sprite.name);
        Assert.Equal("verso", pairs[1][0].GetComponent<Image>().sprite.name);

        _Timer timer = Object.FindObjectOfType<_Timer>();
        Assert.True(timer._TempoFloat > 0.5f);
        // A match stops the timer for about a second while the Significado panel shows; the
        // matched card stays face up in gray and no longer takes clicks.
        Click(pairs[0][0]);
        Click(pairs[0][1]);
        float stopped = timer._TempoFloat;
        Run("wait 1");
        Assert.Equal(stopped, timer._TempoFloat);
        Assert.Equal(1, Get<CanvasGroup>("Significado").alpha);
        Assert.NotEqual("", TextOf("SignificadoTxt"));
        Assert.Equal("1", TextOf("MatchesTxt"));
        Image matched = pairs[0][1].GetComponent<Image>();
        Assert.Equal((pairs[0][1]._CardName, Color.gray), (matched.sprite.name, matched.color));
        Click(pairs[0][1]);
        Assert.Contains("is not a raycast target", Log);
        Run("wait 1.1");
        Assert.True(timer._TempoFloat > stopped);

        // 12 cards give 6 pairs, so matching the other five brings MatchesTxt to "6".
        foreach (Card[] pair in pairs.Skip(1))
        {
            Click(pair[0]);
            Click(pair[1]);
            Run("wait 0.7");
        }
        Assert.Equal("6", TextOf("MatchesTxt"));
        // The result scene comes only between 1.2 s and 1.4 s after the last match; the time shown
        // is the final time truncated to whole seconds.
        Run("wait 1.2");
        Assert.Equal("Jogo", Engine.SceneName);
        Run("wait 0.2");
        Assert.Equal("VencedorTempo", Engine.SceneName);
        Assert.Equal((int)GameManager.instance._PlayerFinalTime + " s", TextOf("playerTime"));
        Run("wait 0.1");
        Assert.Equal("musicaMenu", AudioManager.instance.WhichMusicIsPlaying());
    }

    [Fact]
    public void TimedResultOpensNameEntryOrOffersReplay()
    {
        Start("VencedorTempo");
        // 42.7 s is shown as "42 s"; on an empty board it is a best score, so there is no replay
        // button and about 2.7 s later the scene moves to InsertName with position 0.
        GameManager.instance._PlayerFinalTime = 42.7f;
        GameManager.instance._DificuldadeVal = 1;
        Run("wait 1");
        Assert.Equal("42 s", TextOf("playerTime"));
        Assert.Equal("Melhor pontuação!", TextOf("txtBestScore"));
        Assert.Equal(1, Get<CanvasGroup>("txtBestScore").alpha);
        Assert.Null(Engine.Find("btJogarNovamente"));
        Run("wait 2.5");
        Assert.Equal("VencedorTempo", Engine.SceneName);
        Run("wait 0.2");
        Assert.Equal("InsertName", Engine.SceneName);
        Assert.Equal(0, GameManager.instance._PlayerPosition);

        // Five records of 10 s at level 1 fill that board, so 50 s places nowhere, the replay
        // button is shown, and replay starts a 16-card game in the timed mode.
        for (int i = 0; i < 5; i++)
        {
            DataController.instance.SubmitRecordInRank(i, "ANA", 10, 1);
        }
        Start("VencedorTempo");
        GameManager.instance._PlayerFinalTime = 50f;
        Run("wait 0.1", "click btJogarNovamente", "wait 0.1");
        Assert.Equal("Jogo", Engine.SceneName);
        Assert.Equal(16, Object.FindObjectsOfType<Card>().Length);
        Assert.Equal(0, GameManager.instance._TipoDeJogo);

        // btMenu sets the game type back to 0 even after a two-player game.
        GameManager.instance._TipoDeJogo = 1;
        Start("VencedorTempo");
        GameManager.instance._PlayerFinalTime = 50f;
        Run("wait 0.1", "click btMenu", "wait 0.1");
        Assert.Equal("AberturaMemoria", Engine.SceneName);
        Assert.Equal(0, GameManager.instance._TipoDeJogo);
    }

    [Fact]
    public void RankPositionPutsTiesBelow()
    {
        Start("Placar");
        for (int i = 0; i < 5; i++)
        {
            // The board holds 10, 20, 30, 40, 50 s; 5.5 s goes first, 20.9 s goes below 20 at
            // index 2, and 50 s ties the last entry, is put below it and so falls off the board,
            // which gives 10000.
            DataController.instance.SubmitRecordInRank(i, "P" + i, 10 * (i + 1), 0);
        }
        Assert.Equal(0, DataController.instance.FindPositionInRank(5.5f, 0));
        Assert.Equal(2, DataController.instance.FindPositionInRank(20.9f, 0));
        Assert.Equal(10000, DataController.instance.FindPositionInRank(50f, 0));
    }

    [Fact]
    public void NameEntrySavesTheBoardAndPlacarShowsIt()
    {
        Start("InsertName");
        for (int i = 0; i < 5; i++)
        {
            DataController.instance.SubmitRecordInRank(i, "ABCDE"[i].ToString(), 10 * (i + 1), 2);
        }
        GameManager.instance._PlayerPosition = 3;
        GameManager.instance._PlayerFinalTime = 33.9f;
        GameManager.instance._DificuldadeVal = 2;
        // Backspace on an empty name leaves it empty; typing "ANABCDEF" keeps only "ANABCD", since
        // the name is capped at six letters, then backspace and Z give "ANABCZ".
        Run("wait 0.1", "click Key_BACKSPACE", "wait 0.2");
        Assert.Equal("", Get<InputField>("InputName").text);
        foreach (char letter in "ANABCDEF")
        {
            Run("click Key_" + letter, "wait 0.2");
        }
        Run("click Key_BACKSPACE", "wait 0.2", "click Key_Z", "wait 0.2");
        Assert.Equal("ANABCZ", Get<InputField>("InputName").text);
        // Saving at position 3 inserts the new record there, pushes D down and drops E; the other
        // boards keep their default entries.
        Run("click btSalvar", "wait 0.1");
        Assert.Equal("Placar", Engine.SceneName);
        string[] expected = { "A - 10s", "B - 20s", "C - 30s", "ANABCZ - 33s", "D - 40s" };
        Assert.Equal(expected, Column("ColunaDificil"));
        Assert.Equal(Enumerable.Repeat("JOGADOR - 999s", 5), Column("ColunaFacil"));

        // After Restart the Placar scene still shows the saved board, so the record persisted.
        Restart();
        Start("Placar");
        Run("wait 0.1");
        Assert.Equal(expected, Column("ColunaDificil"));
    }

    /// <summary>
    /// Reads a board column's Text values, skipping the first Text under the named object.
    /// </summary>
    static string[] Column(string name) => Engine.Find(name).GetComponentsInChildren<Text>().Skip(1).Select(t => t.text).ToArray();

    [Fact]
    public void TwoPlayersTakeTurnsAndTheWinnerIsShown()
    {
        Start("Dificuldade");
        // The game type is set before choosing the level so the board is built for two players,
        // with a 10 s turn timer.
        GameManager.instance._TipoDeJogo = 1;
        Run("wait 0.1", "click btDificil", "wait 0.1");
        Assert.All(Pairs().SelectMany(p => p), card => Assert.Equal(orange, card.GetComponent<Image>().color));
        Assert.Equal("10", TextOf("Timer"));
        var pairs = Pairs();

        // A mismatch hands the turn to player 2 after about 0.6 s: the arrows swap, the cards turn
        // green and the turn timer starts again near 10.
        Click(pairs[0][0]);
        Click(pairs[1][0]);
        Run("wait 0.7");
        Assert.Equal((0f, 1f), (Get<CanvasGroup>("seta1").alpha, Get<CanvasGroup>("seta2").alpha));
        Assert.Equal(green, pairs[2][0].GetComponent<Image>().color);
        _Timer timer = Object.FindObjectOfType<_Timer>();
        Assert.True(timer._TempoFloat > 9.2f);

        // Letting the 10 s run out passes the turn back to player 1, which is logged.
        Run("wait 10");
        Assert.Contains("Change to Player1", Log);
        Assert.Equal(1f, Get<CanvasGroup>("seta1").alpha);
        Click(pairs[0][0]);
        Click(pairs[1][0]);
        Run("wait 5");
        // Player 2 matches after waiting 5 s and the timer is back above 9.9, so a match restarts
        // the turn timer; player 2 keeps the turn and takes every remaining pair of the 10.
        Click(pairs[0][0]);
        Click(pairs[0][1]);
        Assert.True(timer._TempoFloat > 9.9f);
        Assert.Equal(("0", "1"), (Player("Player1"), Player("Player2")));
        Run("wait 0.7");
        foreach (Card[] pair in pairs.Skip(1))
        {
            Click(pair[0]);
            Click(pair[1]);
            Run("wait 0.7");
        }
        Run("wait 1.5");
        Assert.Equal("Vencedor2Jogadores", Engine.SceneName);
        Assert.Equal("Jogador 2", TextOf("jogadorTxt"));
        Run("click btJogarNovamente", "wait 0.1");
        Assert.Equal("Jogo", Engine.SceneName);
        Assert.Equal(orange, Pairs()[0][0].GetComponent<Image>().color);

        // A winner value of 2 makes the result scene show "Empate!".
        GameManager.instance._PlayerWinner = 2;
        Start("Vencedor2Jogadores");
        Run("wait 0.1");
        Assert.Equal("Empate!", TextOf("jogadorTxt"));
        Run("click btMenu", "wait 0.1");
        Assert.Equal("AberturaMemoria", Engine.SceneName);
        Assert.Equal(0, GameManager.instance._TipoDeJogo);
    }

    /// <summary>
    /// Reads the MatchesTxt count shown under the named player object.
    /// </summary>
    static string Player(string name) => Engine.Find(name).GetComponentsInChildren<Text>().Single(t => t.name == "MatchesTxt").text;
}
