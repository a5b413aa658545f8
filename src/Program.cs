/*
 * Builds a whole game scene in code from a text layout, then drives it from typed commands and
 * prints the hover text and a board after each one. BuildScene turns the layout into an obstacle
 * asset and creates the grid, obstacles, path finder, player, turn manager, two enemies and a
 * camera that carries the tile selector and ray caster, wiring their fields to one another; the
 * scene tests call it too. Play runs engine frames until the turn is back with the player and
 * nothing moves, and Board reads world positions back into grid letters. BuildScene must run
 * before the first Play, which reads the objects it creates.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

// the start: builds the scene in code, wired as the inspector would, and plays it from typed commands
public static class Program
{
    public static void Main(string[] args)
    {
        // A path given as the first argument wins over Assets/ObstacleData.txt next to the
        // program; a missing file throws here.
        BuildScene(File.ReadAllLines(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Assets", "ObstacleData.txt")));
        // This first frame, with no click, runs Start on each behaviour and prints the opening
        // board before any command is read.
        Play(false);
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Only exactly three words pass, and the coordinates are read in the invariant
            // culture, so 1.5 parses on any machine and 1,5 never does; anything else, an empty
            // line included, prints the usage, and the loop goes on until the input ends.
            if (words.Length == 3 && (words[0] == "hover" || words[0] == "click")
                && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                // The stub camera maps screen (x, y) to world (x, z), so the numbers typed are
                // world coordinates on the board.
                Input.mousePosition = new Vector3(x, y, 0);
                Play(words[0] == "click");
            }
            else
            {
                Console.WriteLine("skipped: type hover X Y or click X Y");
            }
        }
    }

    // the obstacle asset from a layout (one line a row y, '#' blocked), then the scene wired to it
    public static TurnManager BuildScene(string[] layout)
    {
        // Clearing first lets the tests build a fresh scene each time; without it, objects and
        // coroutines from an earlier build would still be found and run.
        Engine.Clear();
        Obstacle_Data data = ScriptableObject.CreateInstance<Obstacle_Data>();
        // The widest row sets the width, and cells past the end of a shorter row are never set, so
        // they stay open as in any new bool array; an empty layout throws here, since Max has no
        // element.
        data.gridWidth = layout.Max(row => row.Length);
        data.gridHeight = layout.Length;
        data.obstacleGrid = new bool[data.gridWidth * data.gridHeight];
        // y is the line's index, so the first line is row 0 and Board prints it first.
        for (int y = 0; y < layout.Length; y++)
        {
            for (int x = 0; x < layout[y].Length; x++)
            {
                data.SetObstacle(x, y, layout[y][x] == '#');
            }
        }

        // templates stand under an inactive object, as prefab assets stand outside the scene
        Transform prefabs = new GameObject("Prefabs").transform;
        // Being inactive, the templates never awake, start or update, and ray casts and
        // FindObjectOfType pass over them; Instantiate copies a template's own active flag, which
        // stays true, so clones placed elsewhere are live.
        prefabs.gameObject.SetActive(false);
        GameObject block = GameObject.CreatePrimitive(PrimitiveType.Cube);
        GameObject model = new GameObject("Model");
        block.transform.parent = prefabs;
        model.transform.parent = prefabs;

        // Add awakes each component at once, before the fields below are set; Start runs only at
        // the first frame in Play, when all the wiring is in place.
        GridGenerator grid = Add<GridGenerator>("Grid");
        grid.gridWidth = data.gridWidth;
        grid.gridHeight = data.gridHeight;
        grid.blockPrefab = block;
        Add<ObstacleManager>("Obstacles").obstacleData = data;
        Add<PathFinding>("PathFinding").obs_dat = data;
        PlayerController player = Add<PlayerController>("Player");
        player.playerMod = model;
        TurnManager turns = Add<TurnManager>("TurnManager");
        turns.pc = player;
        turns.e_AIs = new EnemyAI[2];
        for (int i = 0; i < turns.e_AIs.Length; i++)
        {
            turns.e_AIs[i] = Add<EnemyAI>("Enemy");
            turns.e_AIs[i].enemyPrefab = model;
            turns.e_AIs[i].player = player.transform;
        }
        Camera cam = Add<Camera>("Camera");
        // Height 10 puts the origin of the downward ray above the tiles and the obstacles over
        // them.
        cam.transform.position = new Vector3(0, 10, 0);
        TileSelector selector = cam.gameObject.AddComponent<TileSelector>();
        selector.cam = cam;
        selector.player = player;
        selector.obs_dat = data;
        cam.gameObject.AddComponent<TileRayCaster>().infoText = Add<TMP_Text>("Info");
        return turns;
    }

    /// <summary>
    /// The stub's AddComponent creates T with new, hence the constraint.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    // runs frames until it is the player's turn again and nothing moves, then prints the hover text and the board
    public static void Play(bool click)
    {
        if (click)
        {
            Engine.Click();
        }
        else
        {
            Engine.Frame();
        }
        TurnManager turns = TurnManager.Instance;
        // The loop has no frame limit: it ends only once the turn manager reports the player's
        // turn and neither the player nor any enemy is moving.
        while (!turns.IsPlayerTurn || turns.pc.IsMoving() || turns.e_AIs.Any(e => e.IsMoving()))
        {
            Engine.Frame();
        }
        Console.WriteLine(Object.FindObjectOfType<TMP_Text>().text);
        Console.Write(Board());
    }

    // one line a row y from 0: P the player, E an enemy, # an obstacle, . a tile
    public static string Board()
    {
        GridGenerator grid = Object.FindObjectOfType<GridGenerator>();
        char[][] rows = Enumerable.Range(0, grid.gridHeight).Select(y => new string(' ', grid.gridWidth).ToCharArray()).ToArray();
        // World x gives the column and z the row, each divided by the grid spacing and rounded:
        // with spacing 1.1, an enemy at (2.2, 0, 1.1) lands in row 1, column 2. A position off the
        // grid throws IndexOutOfRangeException.
        void Mark(Transform item, char c) => rows[Mathf.RoundToInt(item.position.z / grid.spacing)][Mathf.RoundToInt(item.position.x / grid.spacing)] = c;
        foreach (Transform tile in grid.transform)
        {
            Mark(tile, '.');
        }
        // Later marks overwrite earlier ones, so obstacles hide tiles, enemies hide both, and the
        // player, drawn last, wins on a shared cell; a cell without a tile stays a space.
        foreach (Transform obstacle in Object.FindObjectOfType<ObstacleManager>().transform)
        {
            Mark(obstacle, '#');
        }
        foreach (EnemyAI enemy in TurnManager.Instance.e_AIs)
        {
            Mark(enemy.transform, 'E');
        }
        Mark(TurnManager.Instance.pc.transform, 'P');
        return string.Concat(rows.Select(row => new string(row) + "\n"));
    }
}
