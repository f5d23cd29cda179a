/*
 * Drives several scenes end to end through SceneTest: each test loads a scene with Start, feeds it
 * key, click and wait commands through Run, then checks component state and the captured console
 * Log. Slots reads the answer row of the word game, and Near compares vectors with a small
 * tolerance so tween timing need not be exact. Every test relies on the base constructor having
 * reset the engine and saved data beforehand.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OtherSceneTests : SceneTest
{
    /// <summary>
    /// Reads the text of every letter slot in the first AnswerContainer, in Letters order, so a
    /// whole answer row is compared in one assertion.
    /// </summary>
    static string[] Slots() => Object.FindObjectOfType<AnswerContainer>().Letters.Select(l => l.LetterText.text).ToArray();

    [Fact]
    public void HangmanRevealsLettersAndCountsMistakes()
    {
        Start("Forca");
        ForcaManager forca = Object.FindObjectOfType<ForcaManager>();
        // Replacing both word lists before a round starts fixes the word: the three slots after
        // "key E" and the five after "key H" show which list each key draws from.
        forca.EasyWords = new[] { "ovo" };
        forca.HardWords = new[] { "pe de" };
        Run("key E");
        Assert.Equal(new[] { "_", "_", "_" }, Slots());
        Run("click Key_O");
        // One correct guess reveals every matching position, here both O's.
        Assert.Equal(new[] { "O", "_", "O" }, Slots());
        Run("click Key_X");
        Assert.Contains("Mistakes = 1", Log);
        // A wrong guess disables its key, so the same letter can't add a second mistake.
        Assert.False(Get<Button>("Key_X").interactable);
        Run("key H");
        // Starting a new round makes the disabled keys usable again.
        Assert.True(Get<Button>("Key_X").interactable);
        Assert.Equal(5, Slots().Length);
        // Slot 2 holds the space in "pe de"; it is drawn clear so it never shows as a blank.
        Assert.Equal(Color.clear, Object.FindObjectOfType<AnswerContainer>().Letters[2].LetterText.color);
        Run("wait 0.2", "click Key_P", "click Key_E");
        Assert.Equal(new[] { "P", "E", "_", "_", "E" }, Slots());
        // The round is not won while the two D slots are still hidden.
        Assert.DoesNotContain("you win", Log);
        Run("click Key_D");
        Assert.Contains("Congratulations, you win!", Log);

        Run("key E", "wait 0.2");
        // None of these seven letters is in "ovo", so each click is a mistake, and seven mistakes
        // produce both hints and the loss.
        foreach (char letter in "ABCFGHI")
        {
            Run("click Key_" + letter);
        }
        Assert.Contains("Mistakes = 7", Log);
        Assert.Contains("First Hint is: follow you heart", Log);
        Assert.Contains("Second Hint is: love is the secret", Log);
        Assert.Contains("You lose!", Log);
        Run("wait 0.2");
        // After the loss and a short wait the keyboard is usable again.
        Assert.True(Get<Button>("Key_I").interactable);
    }

    /// <summary>
    /// The squared distance must stay below 1e-4, so the vectors may be up to 0.01 apart.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Vector3 d = expected - actual;
        Assert.True(d.x * d.x + d.y * d.y + d.z * d.z < 1e-4f, $"expected {expected}, got {actual}");
    }

    [Fact]
    public void BasicsMovesBothCubesThereAndBackEndlessly()
    {
        Start("Basics");
        Transform a = Engine.Find("cubeA").transform, b = Engine.Find("cubeB").transform;
        Run("wait 0.02", "wait 1");
        Near(new Vector3(-2, 2, 0), a.position);
        Near(new Vector3(0, 2, 0), b.position);
        Run("wait 1");
        Near(new Vector3(0, 0, 0), a.position);
        Near(new Vector3(2, 0, 0), b.position);
        // Seven seconds in total is one second past three full two-second cycles, so cubeA is back
        // at its one-second position.
        Run("wait 5");
        Near(new Vector3(-2, 2, 0), a.position);
    }

    [Fact]
    public void SequencesRunsItsPartsInOrderAndYoyos()
    {
        Start("Sequences");
        Transform target = Engine.Find("Cube").transform;
        Run("wait 0.02", "wait 1");
        Near(new Vector3(2, 2, 0), target.position);
        // Checks are made at whole seconds. Position and scale return at three seconds, and after
        // nine seconds the cube is at the origin with no rotation.
        Near(new Vector3(0, 135, 0), target.eulerAngles);
        Near(new Vector3(1, 1, 1), target.localScale);
        Run("wait 1");
        Near(new Vector3(4, 2, 0), target.position);
        Near(new Vector3(1, 0.2f, 1), target.localScale);
        Run("wait 1");
        Near(new Vector3(2, 2, 0), target.position);
        Near(new Vector3(1, 1, 1), target.localScale);
        Run("wait 5", "wait 1");
        Near(new Vector3(0, 0, 0), target.position);
        Near(new Vector3(0, 0, 0), target.eulerAngles);
    }

    [Fact]
    public void ProgressKeepsTheHighestScore()
    {
        Start("Placar");
        DataController.instance._SubmitNewPlayerScore(5);
        // A lower score submitted later does not replace the higher one.
        DataController.instance._SubmitNewPlayerScore(3);
        Assert.Equal(5, DataController.instance._GetHighestPlayerScore());
    }

    [Fact]
    public void SoundButtonMutesAndRestoresTheMusic()
    {
        Start("AberturaMemoria");
        Run("wait 2.5", "click btSom", "wait 0.6");
        // Muting drops the volume to zero but leaves the music playing.
        Assert.Equal((0f, true), (Music.volume, Music.isPlaying));
        Assert.Equal("somDesligado", Get<Image>("btSom").sprite.name);
        Run("click btSom", "wait 0.6");
        Assert.Equal(0.5f, Music.volume);
        Assert.Equal("somLigado", Get<Image>("btSom").sprite.name);
        Run("click btSom", "click btJogarPorTempo");
        // Starting the timed game while muted leaves the second AudioSource silent.
        Assert.False(AudioManager.instance.GetComponents<AudioSource>()[1].isPlaying);
    }

    [Fact]
    public void PauseStopsTheMusicUntilContinue()
    {
        Start("Dificuldade");
        Run("wait 0.1", "click btFacil", "wait 0.1", "click btPausa", "wait 1");
        Assert.NotNull(Engine.Find("PainelPausa"));
        Assert.False(Music.isPlaying);
        Run("click btContinuar");
        Assert.Null(Engine.Find("PainelPausa"));
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void QuitOverlayShowsHidesAndQuits()
    {
        Start("AberturaMemoria");
        Run("wait 0.1", "key Escape");
        CanvasGroup overlay = Get<CanvasGroup>("PainelSair");
        Assert.Equal((1f, true, true), (overlay.alpha, overlay.interactable, overlay.blocksRaycasts));
        Run("click btNao", "wait 0.6", "click btSim");
        Assert.Equal(0f, overlay.alpha);
        // While the overlay is hidden, btSim can't be clicked; the shell logs the refusal rather
        // than stopping.
        Assert.Contains("btSim takes no clicks", Log);
        Run("key Escape");
        Assert.Equal(1f, overlay.alpha);
        Run("click btNao", "wait 2.5", "click btSair", "wait 0.6");
        Assert.Equal((1f, true), (overlay.alpha, overlay.interactable));
        // When the overlay is shown through btSair, btSim ends the program, so Run returns false.
        Assert.False(Run("click btSim"));
    }

    [Fact]
    public void SceneButtonsGoToPlacarAndBack()
    {
        Start("AberturaMemoria");
        Run("wait 2.5", "click btPlacar", "wait 0.1");
        Assert.Equal("Placar", Engine.SceneName);
        // The first entry comes from the fresh, empty PlayerPrefs file.
        Assert.Equal("JOGADOR - 999s", TextOf("Posicao1"));
        Run("click btVoltar", "wait 2.5", "click btJogarPorTempo");
        Assert.Equal("Dificuldade", Engine.SceneName);
        Run("click btVoltar");
        Assert.Equal("AberturaMemoria", Engine.SceneName);
    }
}
