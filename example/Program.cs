// The host program (README.md): Unity's part for the game's scripts, typed commands from the keyboard or a file.
using System;
using System.IO;

static class Program
{
    static void Main(string[] args)
    {
        // Web requests (the daily rewards' internet time) go to this machine unless http_proxy says otherwise.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")))
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:8080");
        var host = new Host(Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs");
        Console.WriteLine("Scene loaded: " + Scenes.Main);
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        for (string line; (line = input.ReadLine()) != null;)
        {
            try { string output = host.Run(line); if (output != "") Console.WriteLine(output); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }
}
