// The host's part: starts the game at its first scene and runs typed commands (or a script file).
using System;
using System.IO;
using UnityEngine;

namespace Example
{
  public static class Program
  {
    public static int Main(string[] args)
    {
      if (args.Length > 0 && args[0] == "--data" && args.Length > 1) { Application.persistentDataPath = args[1]; args = args[2..]; }
      TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
      bool echo = args.Length > 0 || Console.IsInputRedirected;
      Scenes.Register();
      var commands = new Commands(Console.Out);
      commands.Start();
      string line;
      while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
      {
        if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
        if (echo) Console.WriteLine("> " + line);
        if (!commands.Run(line)) break;
      }
      return 0;
    }
  }
}
