// The start: builds the game scene, activates it and runs it, taking the player's touches as typed
// commands from standard input (see README).
using System;
using StandIn;

public static class Program
{
    public static void Main(string[] args)
    {
        GameScene scene = GameScene.Build(store: args.Length > 0 ? Enum.Parse<App_Stores>(args[0], true) : App_Stores.Google);
        var commands = new Commands(scene, Console.Out);
        Console.WriteLine("Game started. Commands: wait S, tap NAME, type NAME TEXT, down|drag NAME X Y [ID], up NAME [ID], back, answer WORD, screen, quit");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!commands.Execute(line)) break;
        }
        scene.Teardown();
    }
}
