/*
 * Gives each test a fresh engine, a private PlayerPrefs file and a captured console, and restores
 * the console and deletes the file in Dispose. Run passes commands to a Shell, and the other
 * helpers find scene objects by name. Parallel runs are disabled because Console and the engine
 * are shared global state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as the program does, from a fresh engine, with its own PlayerPrefs file.</summary>
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// A unique temporary name keeps saved data from leaking between tests.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Saved before the redirect so Dispose can put it back.
    /// </summary>
    readonly TextWriter console = Console.Out;
    Shell shell;

    protected SceneTest()
    {
        Console.SetOut(output);
        Restart();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected void Restart()
    {
        // The engine is reset first, and the Shell is created last, after the scenes are
        // registered.
        Engine.Reset();
        PlayerPrefs.FilePath = prefs;
        // This static flag would otherwise carry over from an earlier test.
        Card.DO_NOT = false;
        Scenes.Register();
        shell = new Shell();
    }

    protected string Log => output.ToString();

    protected static void Start(string scene) => Engine.LoadScene(scene);

    /// <summary>Runs the commands; false when the last one ended the program.</summary>
    protected bool Run(params string[] commands)
    {
        bool running = true;
        foreach (string command in commands)
        {
            // Every command runs even after one returns false; only the last result is returned.
            running = shell.Execute(command);
        }
        return running;
    }

    protected static T Get<T>(string name) where T : Component => Engine.Find(name).GetComponent<T>();

    protected static string TextOf(string name) => Get<Text>(name).text;

    protected static AudioSource Music => AudioManager.instance.GetComponents<AudioSource>()[0];

    /// <summary>
    /// Groups cards by _CardName, so each array holds the cards that match each other.
    /// </summary>
    protected static List<Card[]> Pairs() =>
        UnityEngine.Object.FindObjectsOfType<Card>().GroupBy(card => card._CardName).Select(pair => pair.ToArray()).ToList();

    protected void Click(Card card) => Run("click " + card.name);
}
