/*
 * Data for saved worlds. Each BlockType's numeric value (0 to 3) is used as an index into
 * WorldGen.blockIds. A World holds its name and "x;y;type" block strings, and is serialized with
 * fields included.
 */
using System.Collections.Generic;

public enum BlockType : ushort
{
    GrassBlock,
    Dirt,
    Stone,
    Bedrock,
}

public class Block
{
    public double posX;
    public double posY;
    public BlockType block;

    public Block(double posX, double posY, BlockType block)
    {
        this.posX = posX;
        this.posY = posY;
        this.block = block;
    }

}


public class World
{
    public string worldName = "world";
    public List<string> blocks = new List<string>() {};


    public void AddBlock(string block)
    {
        blocks.Add(block);
    }
}
