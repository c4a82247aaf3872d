/*
 * Builds the scene every test runs in. The constructor unloads any previous scene, switches
 * PlayerPrefs to a fresh store, writes the given prefs, fixes the random seed, then builds, loads
 * and steps one frame. Run feeds the host's text commands, which advance frames through
 * Engine.Step. Dispose fails the test on any logged engine error. Parallel tests are off because
 * the engine and the singletons are static.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's scene, loaded fresh with empty PlayerPrefs (or the given ones), driven by the host's commands.</summary>
public sealed class Play : IDisposable
{
    public const int ServerPort = 18765;
    /// <summary>
    /// Commands asks for a number of frames, and each one is one Engine.Step.
    /// </summary>
    readonly Commands commands = new Commands(frames => { for (int i = 0; i < frames; i++) Engine.Step(); });

    /// <summary>
    /// Runs when the test assembly loads, before any test creates a WWW, so HttpClient sends every
    /// request through the local server on ServerPort.
    /// </summary>
    [ModuleInitializer]
    internal static void PointAtTheServer() => Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + ServerPort);

    public Play(params (string key, object value)[] prefs)
    {
        Engine.Unload();
        PlayerPrefs.UseFile(null);
        foreach (var (key, value) in prefs)
        {
            // Prefs values must be int, float or string, since any other type fails the string
            // cast.
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else if (value is float f) PlayerPrefs.SetFloat(key, f);
            else PlayerPrefs.SetString(key, (string)value);
        }
        // A fixed seed makes the same scene come out on every run.
        UnityEngine.Random.InitState(7);
        Scene.Build();
        Engine.Load();
        Engine.Step();
    }

    /// <summary>A returning player: the menu opens at start.</summary>
    public static Play Returning(params (string, object)[] prefs) =>
        new Play(prefs.Append(("BestSurviveTime", 1f)).Append(("TutorialShowed", 1)).ToArray());

    public void Dispose()
    {
        // Errors are checked before Unload, so anything logged during the test fails it.
        Assert.Empty(Engine.Errors);
        Engine.Unload();
    }

    public void Run(params string[] lines)
    {
        foreach (string line in lines) commands.Execute(line);
    }

    public static GameObject Find(string path) => Commands.Find(path);
    /// <summary>
    /// TextMeshPro text is tried first, then a UI Text on the same object.
    /// </summary>
    public static string Text(string path) => Find(path).GetComponent<TextMeshProUGUI>()?.text ?? Find(path).GetComponent<Text>().text;
    public static bool Active(string path) => Find(path).activeInHierarchy;
    public static UIScreenType Screen => UIScreenController.Instance.CurrentScreenType;
    /// <summary>
    /// Matches a substring of any printed line, so a prefix such as "[share] image " is enough.
    /// </summary>
    public static bool Printed(string text) => Engine.Output.Any(l => l.Contains(text));
    public static PlayerUnit Player => GameManager.Instance.PlayerUnit;

    /// <summary>Takes the player out of the arena and lets the countdown run out.</summary>
    public void LeaveArena()
    {
        Player.SetPosition(new Vector2(80, 80));
        Run("wait 5.2");
    }
}
