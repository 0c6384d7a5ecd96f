/*
 * Plays the game scene through Host. Each test writes a world of grass over bedrock, opens it from
 * the menu and runs one more frame so that the scene's Start methods have loaded the blocks. It
 * then clicks and places blocks, and it compares the blocks in the scene and in the saved JSON
 * after OnGrid has rounded both to the grid.
 */
using System.Globalization;
using System.Linq;
using Xunit;

public class BlockTests : HostTest
{
    [Theory]
    [InlineData("")]
    [InlineData("ru-RU")]
    public void WorldLoadsWithDecimalCoordinatesInTheCultureItWasWrittenIn(string culture)
    {
        CultureInfo written = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try
        {
            // Under ru-RU the world file holds coordinates with a decimal comma, such as -0,08,
            // and the world must still load them in the same places.
            string[] blocks = OnGrid(WriteWorld("world_0", 3));
            Host.Start();
            Host.Run("GoToWorld");
            Host.Run("wait 1");
            Assert.Equal(blocks, BlocksInScene());
        }
        finally
        {
            CultureInfo.CurrentCulture = written;
        }
    }

    [Fact]
    public void ThreeClicksBreakABlockAndSaveTheWorldWithoutItWhileBedrockStays()
    {
        string[] blocks = OnGrid(WriteWorld("world_0", 8));
        Host.Start();
        Host.Run("GoToWorld");
        Host.Run("wait 1");

        Host.Run("click -0.4 -0.08");
        // A world 8 wide has 16 blocks: after the second click on the grass at (-0.4, -0.08) all
        // 16 are still there, and the third click removes it.
        Assert.EndsWith("blocks 16", Host.Run("click -0.4 -0.08"));
        Assert.EndsWith("blocks 15", Host.Run("click -0.4 -0.08"));
        string[] rest = blocks.Where(block => block != "-0.4;-0.08;GrassBlock").ToArray();
        Assert.Equal(rest, OnGrid(SavedBlocks("world_0")));

        for (int i = 0; i < 4; i++)
        {
            Host.Run("click -0.4 -0.16");
        }
        Assert.Equal(rest, BlocksInScene());
    }

    [Fact]
    public void APickedBlockIsPlacedOnAnEmptyCellOnlyAndSavedWithTheWorld()
    {
        StartGame(12);
        Assert.DoesNotContain("Exception", Printed(() => Host.Run("place -0.55 0.01")));
        Host.Run("walk -1 4");

        Assert.EndsWith("blocks 25", Host.Run("place -0.55 0.01"));
        Assert.Contains("-0.56;0;Stone", BlocksInScene());
        Assert.EndsWith("blocks 25", Host.Run("place -0.08 -0.08"));

        for (int i = 0; i < 3; i++)
        {
            Host.Run("click -0.8 -0.08");
        }
        Assert.Contains("-0.56;0;Stone", OnGrid(SavedBlocks("world_0")));
    }
}
