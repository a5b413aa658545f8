/*
 * Tests the path finder and the obstacle data alone, without the game scene: each test builds a
 * fresh finder over default obstacle data, blocks a few tiles and checks the returned path, or
 * what the data reads and writes. At turns grid coordinates into world positions 1.1 apart on the
 * y = 0 plane, and Logged captures console output, where the stub Debug writes, so log messages
 * can be asserted; SceneTests reuses both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// the engine is one global scene
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PathFindingTests
{
    // a path finder on the default 10x10 obstacle data, as the game uses it
    static PathFinding Finder(params (int x, int y)[] blocked)
    {
        // The scene list is static, so objects left by an earlier test are cleared first.
        Engine.Clear();
        PathFinding finder = new GameObject("PathFinding").AddComponent<PathFinding>();
        finder.obs_dat = ScriptableObject.CreateInstance<Obstacle_Data>();
        foreach ((int x, int y) in blocked)
        {
            finder.obs_dat.SetObstacle(x, y, true);
        }
        return finder;
    }

    public static Vector3 At(int x, int y) => new Vector3(x * 1.1f, 0, y * 1.1f);

    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            // Restoring in finally keeps a failing action from leaving later output captured.
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void PathAroundAWallIsShortestAndStepsOnlyOnOpenTiles()
    {
        PathFinding finder = Finder((2, 0), (2, 1), (2, 2), (2, 3));
        List<Vector3> path = finder.FindPath(At(0, 0), At(4, 0));

        // up to row 4 to pass the wall and down again: 12 steps
        Assert.Equal(13, path.Count);
        Assert.True(path[0] == At(0, 0) && path[12] == At(4, 0));
        for (int i = 1; i < path.Count; i++)
        {
            // Each step is one tile along x or z; a diagonal step would measure about 1.56.
            Assert.True(Mathf.Approximately(Vector3.Distance(path[i - 1], path[i]), 1.1f));
            Assert.False(finder.IsBlocked(path[i]));
        }
    }

    [Fact]
    public void NoRouteGivesAnEmptyPath()
    {
        // The three blocks and the grid's bottom edge wall in the target (4, 0) on all four sides.
        PathFinding finder = Finder((3, 0), (4, 1), (5, 0));
        List<Vector3> path = null;
        string log = Logged(() => path = finder.FindPath(At(0, 0), At(4, 0)));
        Assert.Empty(path);
        Assert.Contains("No path found", log);
    }

    [Fact]
    public void OutOfBoundsReadsOpenAndWritesNothing()
    {
        Obstacle_Data data = ScriptableObject.CreateInstance<Obstacle_Data>();
        data.SetObstacle(0, 1, true);
        bool blocked = true;
        string log = Logged(() =>
        {
            // (10, 0) and (-1, 5) would index cells (0, 1) and (9, 4) in the flat grid
            blocked = data.GetObstacle(10, 0);
            data.SetObstacle(-1, 5, true);
        });
        Assert.False(blocked);
        Assert.Equal(1, data.obstacleGrid.Count(b => b));
        // Splitting on the message gives one piece more than its count, so 2 means both calls
        // logged.
        Assert.Equal(2, log.Split("Out of bounds").Length - 1);
    }
}
