using System.Collections.Generic;
using System.Linq;
using LORDABEX;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class WalkTests
{
    /// <summary>
    /// Runs frames until the player stands still, and returns the cells whose corner it stood on
    /// exactly on the way (the path's nodes), in order, with the animation seen on the way.
    /// </summary>
    static List<Vector2> WalkedCells(Farm farm, out string anim, out float speed)
    {
        var gm = farm.Scene.gameManager;
        var player = farm.Scene.player.transform;
        var cells = new List<Vector2> { gm.FindNodeInMaps(player.position) };
        anim = null;
        speed = 0;
        for (int i = 0; i < 600; i++)
        {
            EngineHost.Frame();
            // The facing shown (the shadow is the last child).
            var body = player.GetChild(0);
            var a = Enumerable.Range(0, body.childCount - 1).Select(body.GetChild).First(t => t.gameObject.activeInHierarchy).GetComponent<SkeletonAnimation>().AnimationName;
            if (Vector3.Distance(gm.posNew(player.position), player.position) < 1e-4f)
            {
                Vector2 cell = gm.FindNodeInMaps(player.position);
                if (!cells[cells.Count - 1].Equals(cell)) cells.Add(cell);
            }
            if (a == "stand") break;
            anim = a;
            speed = gm.speed;
        }
        return cells;
    }

    static Vector2 PlayerCell(Farm farm) => farm.Scene.gameManager.FindNodeInMaps(farm.Scene.player.transform.position);

    [Fact]
    public void ATapWalksThePlayerAroundBuildingsAndTheNpcsWanderInTheirZones()
    {
        // A farm left during its tutorial and started again.
        using var farm = new Farm().Launch();
        farm.Run(2);
        farm.Relaunch();
        var gm = farm.Scene.gameManager;
        var npcStart = farm.Scene.npcs.Take(4).Select(n => n.transform.position).ToArray();
        Assert.Equal(new Vector2(50, 48), PlayerCell(farm));
        // (60, 40) lies past the windmill (53..55 x 43..45) and beside the barn (57..59 x 40..42).
        farm.Tap(MainScene.Node(60, 40));
        var cells = WalkedCells(farm, out var anim, out var speed);

        Assert.Equal(new Vector2(50, 48), cells.First());
        Assert.Equal(new Vector2(60, 40), cells.Last());
        Assert.True(cells.Count > 10, "a long path: " + cells.Count + " nodes");
        Assert.Equal("run", anim);
        Assert.Equal(2, speed);
        for (int i = 1; i < cells.Count; i++)
        {
            Assert.True(System.Math.Abs(cells[i].x - cells[i - 1].x) <= 1 && System.Math.Abs(cells[i].y - cells[i - 1].y) <= 1, "steps to a neighbour");
            Assert.False(cells[i].x >= 53 && cells[i].x <= 55 && cells[i].y >= 43 && cells[i].y <= 45, "through the windmill at " + cells[i]);
            Assert.False(cells[i].x >= 57 && cells[i].x <= 59 && cells[i].y >= 40 && cells[i].y <= 42, "through the barn at " + cells[i]);
        }
        Assert.Equal(new Vector2(60, 40), (Vector2)gm.FindNodeInMaps(PlayerPrefsController.getPosNV()));

        // The NPCs rest 10 to 22 s, then step through their zones.
        for (int i = 0; i < 4; i++) Assert.Equal(npcStart[i], farm.Scene.npcs[i].transform.position);
        farm.Run(19);
        var zones = farm.Scene.npcs.Take(4).Select(n => n.GetComponent<NpcTargetMove>()).ToArray();
        for (int i = 0; i < 4; i++)
        {
            Assert.NotEqual(npcStart[i], farm.Scene.npcs[i].transform.position);
            Vector2 cell = gm.FindNodeInMaps(farm.Scene.npcs[i].transform.position);
            Assert.InRange(cell.x, zones[i].targetMinX, zones[i].targetMaxX);
            Assert.InRange(cell.y, zones[i].targetMinY, zones[i].targetMaxY);
        }

        farm.Relaunch();
        Assert.Equal(new Vector2(60, 40), PlayerCell(farm));
    }

    [Fact]
    public void ATapOnAnOccupiedCellOrOutsideTheBoundsDoesNothingAndAFreedCellCanBeWalkedToAgain()
    {
        using var farm = Farm.AfterTutorial();
        farm.Run(1);
        // (53, 43) is the windmill's corner cell, below its tap box; (50, 26) is past the bounds.
        foreach (var cell in new[] { new Vector2(53, 43), new Vector2(50, 26) })
        {
            farm.Tap(MainScene.Node(cell.x, cell.y));
            farm.Run(2);
            Assert.Equal(new Vector2(50, 48), PlayerCell(farm));
        }

        // The player leaves its start cell and comes back to it: the cell it stood on is free again.
        farm.Tap(MainScene.Node(52, 46));
        Assert.Equal(new Vector2(52, 46), WalkedCells(farm, out _, out _).Last());
        farm.Run(1.5f);
        farm.Tap(MainScene.Node(50, 48));
        Assert.Equal(new Vector2(50, 48), WalkedCells(farm, out _, out _).Last());
    }

    [Fact]
    public void AstarGoesAroundABlockedCellAndFindsNoPathIntoAWalledCell()
    {
        var grid = new PathGrid(5, 5, true);
        grid.CalculateLinks(0);
        var astar = new Astar(grid);
        grid.SetWalkable(1, 0, false);
        // No corner is cut past the blocked (1, 0), so the way goes up a row and back down.
        var path = astar.FindPath(new Node(0, 0), new Node(2, 0));
        Assert.True(path.is_reach);
        Assert.Equal(new[] { "0,0", "0,1", "1,1", "2,1", "2,0" }, path.m_path.Select(n => n.m_nodeX + "," + n.m_nodeZ));

        // (3, 3) walled in by its eight neighbours: no path, no nodes.
        for (int x = 2; x <= 4; x++)
            for (int z = 2; z <= 4; z++)
                if (x != 3 || z != 3) grid.SetWalkable(x, z, false);
        path = astar.FindPath(new Node(0, 0), new Node(3, 3));
        Assert.False(path.is_reach);
        Assert.Empty(path.m_path);
    }
}
