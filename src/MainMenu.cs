using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Scene = UnityEngine.SceneManagement.Scene;

/// <summary>
/// World selection menu: cycles through the files in Assets/Resources and creates new random worlds
/// there.
/// </summary>
public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject worldPopup;
    
    [SerializeField]
    private Text worldNameLabel;
    [SerializeField]
    private Scene gameScene;
    private int selectedWorld;
    private string[] files;
    


    // Start is called before the first frame update
    void Start()
    {
        // The path is relative to the working directory, and the list also holds Unity .meta
        // files, which SetupWorldButton skips.
        files = Directory.GetFiles("Assets/Resources");

        SetupWorldButton();

    }

    private void SetupWorldButton()
    {
        // With no world files yet there is nothing to show until NewWorld makes one.
        if (files.Length == 0)
        {
            return;
        }
        // Splitting on '.' assumes the only dot is before the extension.
        string[] shortenFullPath = files[selectedWorld].Split('.');
        string format = shortenFullPath[shortenFullPath.Length - 1];

        if (format != "meta")
        {
            string filename = shortenFullPath[0];
            // The folder prefix is stripped with the separator that Directory.GetFiles uses on
            // this system.
            filename = Path.GetFileName(filename);

            // WorldGen reads this key when the game scene starts in order to choose its file.
            PlayerPrefs.SetString("selectedWorld", filename);
            worldNameLabel.text = filename;
        } else
        {
            // A .meta entry moves on to the next file; this recurses, so a folder with only .meta
            // files never stops.
            NextWorld();
        }

    }
    public void EnablePopup()
    {
        worldPopup.SetActive(true);
    }


    public void DisablePopup()
    {
        worldPopup.SetActive(false);
    }

    public void NextWorld()
    {
        // Wraps to 0 after the last file.
        if (selectedWorld + 1 < files.Length)
        {
            selectedWorld += 1;
        } else
        {
            selectedWorld = 0;
        }

        SetupWorldButton();
    }

    public void PrevWorld()
    {
        if (files.Length == 0)
        {
            return;
        }
        // Wraps to the last file before the first; a .meta file is stepped over backwards, since
        // SetupWorldButton would step forward again.
        if (selectedWorld - 1 >= 0)
        {
            selectedWorld -= 1;
        }
        else
        {
            selectedWorld = files.Length - 1;
        }
        if (files[selectedWorld].EndsWith(".meta"))
        {
            PrevWorld();
            return;
        }

        SetupWorldButton();
    }

    public void GoToWorld()
    {
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Builds a 100-wide, 85-deep grid on the 0.08 block size, going down and to the left of the
    /// origin.
    /// </summary>
    public void NewWorld()
    {
        int maxWidth = 100;
        int stoneCoridor = 85;

        System.Random random = new System.Random();

        // Counting every file, .meta files included, gives the new name; a number already taken,
        // as after a world was deleted, moves on to the next free one.
        int worldNumber = Directory.GetFiles("Assets/Resources").Length;
        while (File.Exists("Assets/Resources/world_" + worldNumber.ToString() + ".json"))
        {
            worldNumber += 1;
        }
        string path = "Assets/Resources/world_" + worldNumber.ToString() + ".json";
        World world = new World();

        for (int x = 1; x <= maxWidth; x += 1)
        {
            for (int y = 1; y <= stoneCoridor; y += 1)
            {
                double round_x = -x * 0.08;
                double round_y = -y * 0.08;


                BlockType blockType;


                // Top row is grass and the bottom row (y 85) is bedrock; stone only between rows 4
                // and 83.
                if (y == 1)
                {
                    blockType = BlockType.GrassBlock;
                }
                else if (y > 3 && y < stoneCoridor - 1 && random.Next(stoneCoridor - y) > 1 && random.Next(stoneCoridor - y) < 9)
                {
                    blockType = BlockType.Stone;
                }
                else if (y == stoneCoridor)
                {
                    blockType = BlockType.Bedrock;
                }
                else
                {
                    blockType = BlockType.Dirt;
                }

                // Same "x;y;Type" format WorldGen parses; double formatting follows the current
                // culture.
                string blockString = $"{round_x};{round_y};{blockType}";

                world.AddBlock(blockString);


            }
        }

        string json = JsonSerializer.Serialize(world, new JsonSerializerOptions { IncludeFields = true });
        File.WriteAllText(path, json);

        
        // Rescans the folder so the new file is in the list.
        Start();
    }


}
