/*
 * Start loads the world file named by the selectedWorld preference and creates the prefab for each
 * "x;y;type" entry. Save gathers all active objects tagged Block, rebuilds those strings from
 * their positions and block types, and rewrites the same file. Save uses the worldFile path set in
 * Start, so Start must run first.
 */
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = System.Random;
using File = System.IO.File;



public class WorldGen : MonoBehaviour
{
    

    public string worldName;
    
    private Random rand = new Random();

    [SerializeField]
    public GameObject[] blockIds = new GameObject[0];
    private string worldFile;

    public void Start()
    {
        worldFile = "Assets/Resources/" + PlayerPrefs.GetString("selectedWorld") + ".json";
        print("Файл найден. Запускаю мир");
        string jsonString = File.ReadAllText(worldFile);

        // The using declaration disposes the parsed document when Start ends.
        using var json = JsonDocument.Parse(jsonString);

        foreach (JsonElement element in json.RootElement.GetProperty("blocks").EnumerateArray())
        {
            string posX = element.ToString().Split(';')[0];

            string posY = element.ToString().Split(';')[1];
            print(posX);
            // float.Parse uses the current culture's decimal mark, the one NewWorld and Save write
            // with, so a file loads in the culture that it was written in.
            float x = float.Parse(posX);
            float y = float.Parse(posY);

           


            string block = element.ToString().Split(';')[2];

            // Parses the block type by name and takes its numeric value. For example, "Stone"
            // becomes 2, which selects blockIds[2]. An unknown name makes Enum.Parse throw.
            ushort id = (ushort)(BlockType)System.Enum.Parse(typeof(BlockType), block);
            
            Instantiate(blockIds[id], new Vector2(x, y), Quaternion.identity);
            print(id);
        }
    }

    public void Save()
    {
        // Only active objects are found, which is why a breaking block is hidden before this call.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Block");
        World world = new World();

        foreach (GameObject b in blocks)
        {
            BlockController blockController = b.GetComponent<BlockController>();

            // The floats are written with the current culture's formatting, which matches the way
            // Start parses them.
            world.AddBlock($"{b.transform.position.x};{b.transform.position.y};{blockController.blockType}");
        }

        string json = JsonSerializer.Serialize(world, new JsonSerializerOptions { IncludeFields = true });
        File.Delete(worldFile);
        File.WriteAllText(worldFile, json);

    }
}
