// Starts the program as the example does, on a fresh save folder, for each test.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
  /// <summary>A fresh engine and save folder, then the "Menu" scene as at launch.</summary>
  public static void Start(Action<string> beforeLaunch = null)
  {
    EngineHost.Reset();   // what is still running saves into the last test's folder, not the new one
    var dir = Path.Combine(Path.GetTempPath(), "truckgame-tests", Guid.NewGuid().ToString("N"));
    Directory.CreateDirectory(dir);
    Application.persistentDataPath = dir;
    beforeLaunch?.Invoke(dir);
    Relaunch();
  }

  /// <summary>Quits and launches again on the same save folder.</summary>
  public static void Relaunch()
  {
    EngineHost.Reset();
    InputHost.Clear();
    UnityEngine.Resources.ClearCache();
    Unibiller.TestOnlyPaid = false;
    UnityEngine.Advertisements.Advertisement.TestOnlyResult = null;
    Scenes.Register();
    new Commands(TextWriter.Null).Start();
  }

  /// <summary>Runs a command as the example's prompt would, returning what it printed.</summary>
  public static string Run(string line)
  {
    var output = new StringWriter();
    new Commands(output).Run(line);
    return output.ToString();
  }

  /// <summary>The text shown by an object, by name or path.</summary>
  public static string Text(string path) => Commands.Find(path).GetComponent<UnityEngine.UI.Text>().text;

  /// <summary>Whether an object, by name or path, is shown.</summary>
  public static bool Shown(string path) => Commands.Find(path).activeInHierarchy;

  public static void Click(string path) => Run("click \"" + path + "\"");

  /// <summary>What the program printed to the console (OpenURL, logs) while the action ran.</summary>
  public static string Console(Action action)
  {
    var old = System.Console.Out;
    var output = new StringWriter();
    System.Console.SetOut(output);
    try { action(); } finally { System.Console.SetOut(old); }
    return output.ToString();
  }

  public static void Load(string scene) { SceneManager.LoadScene(scene); EngineHost.Step(3); }
}
