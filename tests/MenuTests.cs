/*
 * Drives the menu scene through Host.Run with MainMenu's handler names, then checks the one-line
 * screen, the world saved in PlayerPrefs under selectedWorld and the world files in
 * Assets/Resources. Each test starts in the empty temporary folder that HostTest sets up, so the
 * only worlds are the ones the test writes itself.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void NextAndPrevChooseEachWorldSkippingMetaFilesAndWrapping()
    {
        WriteWorld("alpha", 1);
        WriteWorld("beta", 1);
        WriteWorld("gamma", 1);
        File.WriteAllText("Assets/Resources/beta.json.meta", "");
        // The expected order is the one Directory.GetFiles gives, with .meta files left out,
        // rather than an alphabetical one.
        string[] worlds = Directory.GetFiles("Assets/Resources").Where(file => !file.EndsWith(".meta"))
            .Select(Path.GetFileNameWithoutExtension).ToArray();

        Assert.Equal($"menu: world {worlds[0]}, popup hidden", Host.Start());
        // Next goes from index 0 to 1 and 2 and then wraps to 0; Prev then goes 2, 1, 0, wrapping
        // from the first world to the last.
        foreach (int next in new[] { 1, 2, 0 })
        {
            Assert.Equal($"menu: world {worlds[next]}, popup hidden", Host.Run("NextWorld"));
            Assert.Equal(worlds[next], PlayerPrefs.GetString("selectedWorld"));
        }
        foreach (int previous in new[] { 2, 1, 0 })
        {
            Assert.Equal($"menu: world {worlds[previous]}, popup hidden", Host.Run("PrevWorld"));
            Assert.Equal(worlds[previous], PlayerPrefs.GetString("selectedWorld"));
        }
    }

    [Fact]
    public void NewWorldWritesGrassOverDirtAndStoneOverBedrockAndJoinsTheList()
    {
        WriteWorld("world_0", 1);
        Host.Start();
        Host.Run("NewWorld");

        string[][] blocks = SavedBlocks("world_1").Select(block => block.Split(';')).ToArray();
        Assert.Equal(100 * 85, blocks.Length);
        Assert.Equal(100, blocks.Select(block => block[0]).Distinct().Count());
        foreach (string[] block in blocks)
        {
            // The world is 100 columns of 85 rows, counted down from the top: y -0.08 is row 1
            // (grass), and y -6.8 is row 85 (bedrock).
            int row = (int)System.Math.Round(-double.Parse(block[1]) / 0.08);
            string[] types = row == 1 ? new[] { "GrassBlock" } : row == 85 ? new[] { "Bedrock" }
                : row <= 3 ? new[] { "Dirt" } : new[] { "Stone", "Dirt" };
            Assert.Contains(block[2], types);
        }
        // The test does not assume that the new world comes straight after world_0, so it accepts
        // either of two Next presses showing it.
        Assert.Contains("menu: world world_1, popup hidden", new[] { Host.Run("NextWorld"), Host.Run("NextWorld") });

        File.Delete("Assets/Resources/world_0.json");
        Host.Run("NewWorld");
        Assert.True(File.Exists("Assets/Resources/world_2.json"));
    }

    [Fact]
    public void MenuStartsOnAnEmptyFolderAndShowsItsFirstNewWorld()
    {
        Assert.DoesNotContain("Exception", Printed(() => Host.Start()));
        Assert.Equal("menu: world , popup hidden", Host.Run("PrevWorld"));
        Assert.Equal("menu: world world_0, popup hidden", Host.Run("NewWorld"));
    }

    [Fact]
    public void PopupShowsAndHides()
    {
        WriteWorld("world_0", 1);
        Host.Start();
        Assert.Equal("menu: world world_0, popup shown", Host.Run("EnablePopup"));
        Assert.Equal("menu: world world_0, popup hidden", Host.Run("DisablePopup"));
    }

    [Fact]
    public void GoToWorldOpensTheChosenWorld()
    {
        WriteWorld("narrow", 2);
        WriteWorld("wide", 5);
        Host.Start();
        Host.Run("NextWorld");
        int blocks = Host.worldNameLabel.text == "wide" ? 10 : 4;

        Host.Run("GoToWorld");
        Assert.EndsWith($"blocks {blocks}", Host.Run("wait 1"));
    }
}
