/*
 * Drives the whole scene that Program.BuildScene builds, through the same Play loop as the console
 * start, and checks what a player would see: tiles and obstacles placed from the layout, the hover
 * text, and one turn of player and enemy movement. Build plays a first frame so that Start has
 * run, and Mouse stands in for a typed hover or click command. Walled builds a three-row board and
 * moves the enemies onto chosen tiles after that first frame, with the player on tile [0, 0].
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static PathFindingTests;
using Object = UnityEngine.Object;

public class SceneTests
{
    // the start's scene after its first frame
    static TurnManager Build(params string[] layout)
    {
        TurnManager turns = Program.BuildScene(layout);
        Program.Play(false);
        return turns;
    }

    static void Mouse(float x, float y, bool click)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Program.Play(click);
    }

    // a wall across row 1, open only at x = 3, with the enemies put on the given tiles
    static TurnManager Walled(int x0, int y0, int x1, int y1)
    {
        TurnManager turns = Build("....", "###.", "....");
        turns.e_AIs[0].transform.position = At(x0, y0);
        turns.e_AIs[1].transform.position = At(x1, y1);
        return turns;
    }

    [Fact]
    public void BoardHasATileAtEachPositionAndObstaclesAboveBlockedTilesOnly()
    {
        TurnManager turns = Build("..#", "#..");
        List<Tile> tiles = Object.FindObjectOfType<GridGenerator>().transform.Cast<Transform>().Select(t => t.GetComponent<Tile>()).ToList();
        // Six distinct (gridX, gridY) pairs on a 3 by 2 layout mean each position has exactly one
        // tile, the blocked ones included.
        Assert.Equal(6, tiles.Select(t => (t.gridX, t.gridY)).Distinct().Count());
        Assert.All(tiles, t => Assert.True(t.transform.position == At(t.gridX, t.gridY)));
        IEnumerable<Vector3> obstacles = Object.FindObjectOfType<ObstacleManager>().transform.Cast<Transform>().Select(t => t.position);
        // Obstacles stand one unit above their tiles, listed row 0 before row 1.
        Assert.Equal(new[] { At(2, 0) + new Vector3(0, 1, 0), At(0, 1) + new Vector3(0, 1, 0) }, obstacles);

        turns.e_AIs[0].transform.position = At(1, 0);
        turns.e_AIs[1].transform.position = At(1, 1);
        // The player stays on [0, 0], and each enemy, moved by hand, replaces a dot.
        Assert.Equal("PE#\n#E.\n", Program.Board());
    }

    [Fact]
    public void HoverNamesTheTileUnderTheMouseOnly()
    {
        Build("..", ".#");
        TMP_Text info = Object.FindObjectOfType<TMP_Text>();
        // Tile [1, 0] stands at world x 1.1, z 0, so this ray meets its top.
        Mouse(1.1f, 0, false);
        Assert.Equal("Tile: [1, 0]", info.text);
        // A miss clears the text rather than keeping the last tile.
        Mouse(-3, -3, false);
        Assert.Equal("", info.text);
        // the obstacle's sphere covers the middle of its tile
        Mouse(1.1f, 1.1f, false);
        Assert.Equal("", info.text);
    }

    [Fact]
    public void ClickMovesThePlayerThenEachEnemyOneStepAlongTheShortestFreePath()
    {
        TurnManager turns = Walled(0, 2, 3, 2);
        // an enemy raised by its offset keeps its height
        turns.e_AIs[1].yOffset = 0.5f;
        turns.e_AIs[1].transform.position += new Vector3(0, 0.5f, 0);
        // The player clicks tile [1, 0], and frames run until its move ends the player's turn.
        Input.mousePosition = new Vector3(1.1f, 0, 0);
        Engine.Click();
        while (turns.IsPlayerTurn)
        {
            Engine.Frame();
        }
        // a click in the enemies' turn is ignored
        Mouse(2.2f, 0, true);
        Assert.True(turns.pc.transform.position == At(1, 0));
        // both go round the wall by its gap at x = 3, one aiming at tile [0, 0]
        Assert.True(turns.e_AIs[0].transform.position == At(1, 2));
        Assert.True(turns.e_AIs[1].transform.position == At(3, 1) + new Vector3(0, 0.5f, 0));
        Assert.True(turns.IsPlayerTurn);
        // Play returned once the turn came back, and HasMoved is false again for the new turn.
        Assert.False(turns.pc.HasMoved());
    }

    [Fact]
    public void ClickOnABlockedTileMovesNobody()
    {
        TurnManager turns = Walled(0, 2, 3, 2);
        // At 1.55, both coordinates lie 0.45 from the middle of tile [1, 1]: inside its unit box,
        // but about 0.64 from the centre and so outside the obstacle's sphere of radius 0.5, so
        // the ray lands on the blocked tile itself.
        string log = Logged(() => Mouse(1.55f, 1.55f, true));
        Assert.Contains("Tile is blocked by an obstacle. Movement denied.", log);
        Assert.True(turns.pc.transform.position == At(0, 0));
        Assert.True(turns.e_AIs[0].transform.position == At(0, 2) && turns.e_AIs[1].transform.position == At(3, 2));
        Assert.True(turns.IsPlayerTurn);
    }

    [Fact]
    public void EnemyNextToThePlayerStays()
    {
        TurnManager turns = Walled(1, 0, 3, 0);
        // The player walks to [2, 0], and both enemies then stand next to it and keep their tiles.
        Mouse(2.2f, 0, true);
        Assert.True(turns.pc.transform.position == At(2, 0));
        Assert.True(turns.e_AIs[0].transform.position == At(1, 0) && turns.e_AIs[1].transform.position == At(3, 0));
    }

    [Fact]
    public void MoveAlongPathWalksTheTilesInOrderAndEndsTheTurn()
    {
        TurnManager turns = Build("...", "...");
        List<Vector3> path = new List<Vector3> { At(1, 0), At(1, 1), At(2, 1) };
        List<Vector3> reached = new List<Vector3>();
        turns.pc.MoveAlongPath(path);
        // Contains uses Equals, which needs exact coordinates; MoveTowards returns the target
        // itself on arrival, so each tile is recorded once it is reached, and the 500-frame cap
        // ends the loop if one never is.
        for (int frame = 0; frame < 500 && reached.Count < path.Count; frame++)
        {
            Engine.Frame();
            Vector3 position = turns.pc.transform.position;
            if (path.Contains(position) && !reached.Contains(position))
            {
                reached.Add(position);
            }
        }
        // the turn ends at the last tile, not the first
        Assert.True(turns.IsPlayerTurn);
        Engine.Frame();
        Assert.Equal(path, reached);
        Assert.False(turns.IsPlayerTurn);
    }

    [Fact]
    public void EnemiesStartOnTheOpenTileTheyPick()
    {
        TurnManager turns = Build("#.");
        // Tile [1, 0] is the only open tile in the layout, so both enemies stand on it.
        Assert.All(turns.e_AIs, e => Assert.True(e.transform.position == At(1, 0)));
        // tile [0, 0] is a tile like any other
        Assert.DoesNotContain("No valid tiles", Logged(() => Build(".#")));
    }
}
