using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

// The engine's state is shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the host example in a temporary working directory with its own Assets/Resources.</summary>
public abstract class HostTest : IDisposable
{
    readonly string home = Directory.GetCurrentDirectory();
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected HostTest()
    {
        Directory.CreateDirectory(Path.Combine(folder, "Assets/Resources"));
        Directory.SetCurrentDirectory(folder);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(home);
        Directory.Delete(folder, true);
    }

    /// <summary>A world in NewWorld's format: a grass row over a bedrock row, from x -0.08 leftwards.</summary>
    protected static string[] WriteWorld(string name, int width)
    {
        var world = new World();
        for (int x = 1; x <= width; x++)
        {
            world.AddBlock($"{-x * 0.08};{-0.08};{BlockType.GrassBlock}");
            world.AddBlock($"{-x * 0.08};{-0.16};{BlockType.Bedrock}");
        }
        File.WriteAllText($"Assets/Resources/{name}.json", JsonSerializer.Serialize(world, new JsonSerializerOptions { IncludeFields = true }));
        return world.blocks.ToArray();
    }

    protected static string[] SavedBlocks(string name) =>
        JsonDocument.Parse(File.ReadAllText($"Assets/Resources/{name}.json")).RootElement
            .GetProperty("blocks").EnumerateArray().Select(block => block.GetString()).ToArray();

    /// <summary>Blocks as "x;y;Type" with the coordinates rounded to the grid, in a fixed order.</summary>
    protected static string[] OnGrid(string[] blocks) =>
        blocks.Select(block => block.Split(';'))
            .Select(parts => $"{Math.Round(float.Parse(parts[0]), 2)};{Math.Round(float.Parse(parts[1]), 2)};{parts[2]}")
            .OrderBy(block => block).ToArray();

    protected static string[] BlocksInScene() =>
        OnGrid(GameObject.FindGameObjectsWithTag("Block")
            .Select(b => $"{b.transform.position.x};{b.transform.position.y};{b.GetComponent<BlockController>().blockType}").ToArray());

    /// <summary>What the engine's console printed while running.</summary>
    protected static string Printed(Action run)
    {
        TextWriter console = Console.Error;
        var printed = new StringWriter();
        Console.SetError(printed);
        run();
        Console.SetError(console);
        return printed.ToString();
    }

    /// <summary>Opens a world of the given width from the menu, and runs the game scene's first frame.</summary>
    protected static string StartGame(int width)
    {
        WriteWorld("world_0", width);
        Host.Start();
        Host.Run("GoToWorld");
        return Host.Run("wait 1");
    }
}
