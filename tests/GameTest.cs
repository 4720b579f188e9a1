using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own PlayerPrefs folder, seed and captured output, and leaves the static game
/// state (bot names, AI ids, billing) as it found it.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly List<string> names = new List<string>(GameValues_Manager.Names);
    readonly int aiId = AIMovement.ID;
    protected GameScene scene;
    protected Commands commands;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
    }

    /// <summary>Builds the example's scene and runs past the loading screen.</summary>
    protected void Start(int enemies = 0, App_Stores store = App_Stores.Google, float seconds = 2f)
    {
        scene = GameScene.Build(enemies, store);
        commands = new Commands(scene, output);
        Host.Run(seconds);
    }

    /// <summary>Tears the scene down and starts it again on the same saved data.</summary>
    protected void Restart(int enemies = 0, App_Stores store = App_Stores.Google)
    {
        Host.Teardown();
        Start(enemies, store);
    }

    protected void Do(params string[] lines)
    {
        foreach (var line in lines) commands.Execute(line);
    }

    protected string Output { get { return output.ToString(); } }

    protected Transform PlayerHead { get { return scene.controller.playerAllReferences.snakeHead; } }
    protected BodyPartsMovement PlayerBody { get { return scene.controller.playerAllReferences.bodyPartsMovement; } }

    /// <summary>Plays, then puts the head at a spot facing the given way, and lets the camera settle there.</summary>
    protected void PlayAt(Vector3 position, float yaw = 0f)
    {
        Do("tap play_Btn");
        Place(PlayerHead, position, yaw);
        Host.Run(1f);
        Place(PlayerHead, position, yaw);
    }

    /// <summary>Takes the shapes and diamonds out of play, so nothing is eaten by chance.</summary>
    protected static void ClearShapes()
    {
        Named("Shapes Parent").SetActive(false);
        Named("Diamonds Parent").SetActive(false);
    }

    /// <summary>Sets the player's length, then runs it into the right wall: it dies on the next frame.</summary>
    protected void DieOnWall(float length = 0f)
    {
        PlayerBody.SetLength(length - PlayerBody.ReturnLength());
        Place(PlayerHead, new Vector3(54.5f, 1, 0), 90);
        Host.Step();
    }

    /// <summary>Covers the whole level with a collider on the walls layer, so no spawn spot is free.</summary>
    protected static void Crowd()
    {
        var crowd = new GameObject("Crowd") { layer = GameScene.WallsLayer };
        crowd.AddComponent<Collider>();
        crowd.transform.localScale = Vector3.one * 300;
        Host.Step();
    }

    protected static void Place(Transform t, Vector3 position, float yaw = 0f)
    {
        t.position = position;
        t.rotation = Quaternion.Euler(0, yaw, 0);
    }

    protected static GameObject Named(string name)
    {
        return Host.AllObjects.First(go => go.name == name);
    }

    public void Dispose()
    {
        Host.Teardown();
        Console.SetOut(console);
        GameValues_Manager.Names.Clear();
        GameValues_Manager.Names.AddRange(names);
        AIMovement.ID = aiId;
        BillingStore.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
