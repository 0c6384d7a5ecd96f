// The host example: it plays the Unity engine's part for the game's two scenes. It builds each
// scene's objects in code, as the scenes would, with their serialized fields set; runs frames on
// the engine stand-in; turns typed commands into input; and prints a line of what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start hooks Build into Engine.buildScene, loads build index 0 and runs one frame, so the scene's
/// Start methods have run before the first screen line; Main then hands each input line to Run and
/// prints its answer. Run calls a MainMenu handler by name in scene 0 or plays a game command in
/// scene 1, feeding input through Frames, and answers with Screen. Build keeps what it makes in
/// static fields for Screen and the tests, so each field holds the object from the latest build of
/// its scene.
/// </summary>
public static class Host
{
    /// <summary>
    /// Blocks go on this layer and the player's ground mask is 1 &lt;&lt; 8 = 256, so the check
    /// under the feet finds only blocks.
    /// </summary>
    const int groundLayer = 8;

    public static GameObject popup;
    public static Text worldNameLabel;
    static MainMenu menu;
    public static GameObject player;
    public static GameObject zombie;
    public static GameObject pickup;
    public static HotBar hotBar;
    public static Sprite activeSlot;

    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    public static string Start()
    {
        Engine.buildScene = Build;
        Engine.LoadScene(0);
        Engine.Frame();
        return Screen();
    }

    public static string Run(string line)
    {
        // An empty or blank line leaves no words, so words[0] throws IndexOutOfRangeException,
        // which the catch answers as an unknown command.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // The menu's own public methods are its buttons' handlers.
            MethodInfo button = typeof(MainMenu).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // DeclaredOnly keeps inherited public methods such as ToString out, so only MainMenu's
            // own handlers act as buttons.
            if (SceneManager.GetActiveScene().buildIndex == 0 && button != null)
            {
                button.Invoke(menu, null);
                // A scene load that a handler asks for happens at the end of this frame, but the
                // new scene's Start methods run only in the next frame, which is why the tests
                // follow GoToWorld with "wait 1".
                Frames(1);
                return Screen();
            }
            switch (SceneManager.GetActiveScene().buildIndex == 1 ? words[0] : "")
            {
                case "walk":
                    // "walk -1 4" holds Horizontal at -1 for four frames; a count of 0 or less
                    // runs no frame.
                    Frames(int.Parse(words[2]), () => Input.SetAxis("Horizontal", Number(words[1])));
                    break;
                case "jump":
                    Frames(1, () => Input.PressKey(KeyCode.Space));
                    break;
                case "scroll":
                    Frames(1, () => Input.SetAxis("Mouse ScrollWheel", Number(words[1])));
                    break;
                case "click":
                case "place":
                    // The mouse position is not cleared after a frame, so it stays at the last
                    // point given; click presses button 0 and place presses button 1.
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                    Frames(1, () => Input.PressMouseButton(words[0] == "click" ? 0 : 1));
                    break;
                case "key":
                    KeyCode key = Enum.Parse<KeyCode>(words[1]);
                    Frames(1, () => Input.PressKey(key));
                    break;
                case "wait":
                    Frames(int.Parse(words[1]));
                    break;
                default:
                    return $"unknown command: {line}";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException or FormatException or ArgumentException)
        {
            // Only missing words, unparsable numbers and unknown key names are caught; exceptions
            // in scripts during a frame are printed by the engine instead.
            return $"unknown command: {line}";
        }
        return Screen();
    }

    /// <summary>
    /// Invariant parsing reads "-0.5" the same under any current culture, such as the ru-RU one
    /// that a block test sets.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Frames(int count, Action input = null)
    {
        for (int i = 0; i < count; i++)
        {
            // Input is applied again before every frame because the engine clears it at the end of
            // each one.
            input?.Invoke();
            Engine.Frame();
        }
    }

    public static string Screen()
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            return $"menu: world {worldNameLabel.text}, popup {(popup.activeSelf ? "shown" : "hidden")}";
        }
        string slots = string.Join(", ", hotBar.slots.Select((slot, i) => slot.item != null ? $"{i} {slot.item.type} {slot.item.itemId}" : null)
            .Where(slot => slot != null));
        // A negative x scale reads as facing left; the block count covers only active scene
        // objects tagged Block, so prefabs are never counted.
        return $"player {Position(player)} facing {(player.transform.localScale.x < 0 ? "left" : "right")}"
            + $" running {player.GetComponent<Animator>().GetBool("isRunning")};"
            + $" zombie {Position(zombie)} running {zombie.GetComponent<Animator>().GetBool("isRunning")};"
            + $" slot {hotBar.selectedSlot} full [{slots}]; blocks {GameObject.FindGameObjectsWithTag("Block").Length}";
    }

    static string Position(GameObject obj) =>
        string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###})", obj.transform.position.x, obj.transform.position.y);

    static void Build(int buildIndex)
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        if (buildIndex == 0)
        {
            popup = new GameObject("World Popup");
            popup.SetActive(false);
            worldNameLabel = new GameObject("World Name").AddComponent<Text>();
            menu = new GameObject("Main Menu").AddComponent<MainMenu>();
            Set(menu, "worldPopup", popup);
            Set(menu, "worldNameLabel", worldNameLabel);
            return;
        }

        var worldLoader = new GameObject("World Loader") { tag = "WorldLoader" }.AddComponent<WorldGen>();
        worldLoader.blockIds = Enum.GetValues<BlockType>().Select(BlockPrefab).ToArray();

        hotBar = new GameObject("HotBar") { tag = "HotBar" }.AddComponent<HotBar>();
        hotBar.slots = Enumerable.Range(0, 10).Select(i => new GameObject($"Slot {i}").AddComponent<Slot>()).ToArray();
        Array.ForEach(hotBar.slots, slot => slot.gameObject.AddComponent<Image>());
        activeSlot = new Sprite { name = "active slot" };
        Set(hotBar, "activeSlot", activeSlot);
        Set(hotBar, "inactiveSlot", new Sprite { name = "inactive slot" });

        player = Body("Player", -0.16f);
        player.tag = "Player";
        var feet = new GameObject("Feet").transform;
        feet.parent = player.transform;
        // The body is centred at y 0.04 and is 0.16 high, so feet 0.08 below sit on its bottom
        // edge at -0.04, the top face of a block centred at y -0.08, and the 0.02 check radius
        // reaches that block.
        feet.localPosition = new Vector3(0, -0.08f, 0);
        var styles = new GameObject("Styles").AddComponent<Styles>();
        styles.hairStyles = new[] { new Sprite { name = "hair" } };
        var controller = player.AddComponent<PlayerContoller>();
        controller.ground = new LayerMask { value = 1 << groundLayer };
        Set(controller, "speed", 0.02f);
        Set(controller, "feetPos", feet);
        Set(controller, "checkRadius", 0.02f);
        Set(controller, "hair", player.AddComponent<SpriteRenderer>());
        Set(controller, "stylesConfigurer", styles);
        Set(controller, "hotBar", hotBar);

        zombie = Body("Zombie", -1.12f);
        var ai = zombie.AddComponent<ZombieAi>();
        Set(ai, "speed", 0.5f);
        Set(ai, "jumpForce", 20f);
        Set(ai, "damage", 1);
        Set(ai, "detectionDistance", 1.5f);

        var item = Prefab("Item").AddComponent<Item>();
        item.type = ItemType.Block;
        item.itemId = (int)BlockType.Stone;
        pickup = new GameObject("Pickup");
        // Spanning y -0.04 to 0.04, the pickup lies within the player's height, so a body walking
        // left stops against it at x -0.24, where the two boxes touch.
        pickup.transform.position = new Vector3(-0.32f, 0, 0);
        pickup.AddComponent<Collider2D>().size = new Vector2(0.08f, 0.08f);
        var pickupScript = pickup.AddComponent<Pickup>();
        Set(pickupScript, "item", item.gameObject);
        Set(pickupScript, "itemInInventory", item);
    }

    // One block wide and two high, standing on the top row of blocks.
    static GameObject Body(string name, float x)
    {
        var body = new GameObject(name);
        body.transform.position = new Vector3(x, 0.04f, 0);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Animator>();
        body.AddComponent<Collider2D>().size = new Vector2(0.08f, 0.16f);
        return body;
    }

    static GameObject BlockPrefab(BlockType type)
    {
        GameObject block = Prefab(type.ToString());
        block.tag = "Block";
        block.layer = groundLayer;
        block.AddComponent<Collider2D>().size = new Vector2(0.08f, 0.08f);
        var controller = block.AddComponent<BlockController>();
        controller.blockType = type;
        // Bedrock alone starts at clicks -1; the block tests expect it to outlast four clicks
        // while grass goes after three.
        if (type == BlockType.Bedrock)
        {
            Set(controller, "clicks", -1);
        }
        return block;
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        Engine.scene.Remove(prefab); // prefabs are not in the scene
        return prefab;
    }

    /// <summary>
    /// Finds only non-public instance fields declared on the target's own type; public fields such
    /// as blockIds are set directly, and a misspelt name leaves GetField returning null, so the
    /// call throws.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
