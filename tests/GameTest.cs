using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game afresh through the start's scene, with no attacks unless it asks.
/// </summary>
public abstract class GameTest
{
    protected GameScene Scene;

    protected GameTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        Globals.StarsToDisplay = 0;
        AudioListener.volume = 1;
        Scene = GameScene.Build();
        Scene.GameController.AttackInterval = 1000;
    }

    protected Ninja Ninja => Scene.Ninja;

    /// <summary>
    /// Level segments only, whose platforms are hidden when handed out, so that runs meet nothing.
    /// </summary>
    protected void FlatTerrainOnly()
    {
        Scene.Factory.NoOfClonesToCreate = 6;
        Scene.Factory.SpawnableTerrainSegmentPrefabs.RemoveAt(1);
        TerrainRandomizer randomizer = Scene.Factory.SpawnableTerrainSegmentPrefabs[0].GetComponent<TerrainRandomizer>();
        randomizer.HideAllTogether = true;
        randomizer.HideRate = -1;
    }

    /// <summary>
    /// Lets the ninja settle, starts a run and lets him land in it.
    /// </summary>
    protected void StartRun()
    {
        Engine.Frames(50);
        Scene.MainMenu.StartGame();
        Engine.Frames(5);
    }

    protected static void Tap(KeyCode key)
    {
        Input.Press(key);
        Engine.Frame();
        Input.Release(key);
        Engine.Frame();
    }

    protected static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T), false);

    protected static GameObject Box(string tag, Vector3 position, float width, float height)
    {
        var box = new GameObject(tag) { tag = tag };
        box.transform.position = position;
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    protected static int FramesUntil(Func<bool> condition, int limit)
    {
        for (int frame = 0; frame < limit; frame++)
        {
            if (condition())
            {
                return frame;
            }
            Engine.Frame();
        }
        throw new Exception("Condition not met in " + limit + " frames");
    }

    protected static string Console(Action action)
    {
        var output = new StringWriter();
        TextWriter standard = System.Console.Out;
        TextWriter error = System.Console.Error;
        System.Console.SetOut(output);
        System.Console.SetError(output);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(standard);
            System.Console.SetError(error);
        }
        return output.ToString();
    }
}
