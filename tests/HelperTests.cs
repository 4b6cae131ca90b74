/*
 * Tests helpers that the main scene does not use itself, each added to an object in a launched
 * Farm as a scene would and driven through frames and pointer input. The cases cover matrix and
 * grid geometry, pointer-over-UI and singleton lookup, pathfinding, two wandering characters, a
 * click sound, and a panel that keeps a tap from walking the player. LowerEdgeCells and Free wall
 * off a small grid, Character builds the object to move, and CellsVisited records which cell
 * centres it stops on frame by frame. The engine host's state is static, which is why Farm's
 * assembly attribute turns off parallel tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.Model;
using LORDABEX;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The helpers that nothing in the main scene uses (except BtnClickPlaySound), each added to an
/// object of the running scene as a scene would and driven there.
/// </summary>
public class HelperTests
{
    [Fact]
    public void Matrix2DComposesAfterTheCurrentTransform()
    {
        // Each call applies after the ones before. So (x, y) becomes (x + 1, y), then (-y, x + 1),
        // then (-2y, 3x + 3), which gives tx 0 and ty 3. The values are rounded because a float
        // quarter turn does not give exact zeros.
        var m = new Matrix2D().Translate(1, 0).Rotate(Mathf.PI / 2).Scale(2, 3);
        // (x, y) goes to (a x + c y + tx, b x + d y + ty): translated by (1, 0), turned a quarter, scaled.
        Assert.Equal(new[] { 0f, 3f, -2f, 0f, 0f, 3f }, new[] { m.a, m.b, m.c, m.d, m.tx, m.ty }.Select(v => (float)Math.Round(v, 5)));
        // Identity resets the matrix to the unit matrix with no offset.
        m.Identity();
        Assert.Equal(new[] { 1f, 0f, 0f, 1f, 0f, 0f }, new[] { m.a, m.b, m.c, m.d, m.tx, m.ty });
    }

    [Fact]
    public void ImportalMapsCellsOntoGameManagersGrid()
    {
        using var farm = new Farm().Launch();
        var gm = farm.Scene.gameManager;
        // The cast to Vector2 drops z, so only x and y of GameManager's mapping are compared.
        Assert.Equal((Vector2)gm.NodeToLocalPos(46, 45, 0), Importal.NodeToLocalPos(46, 45));
        // The centre of cell (46, 45) maps back to (46, 45, 0), so the two mappings round trip.
        Assert.Equal(new Vector3(46, 45, 0), gm.FindNodeInMaps(Importal.NodeToCenterLocalPos(46, 45)));
    }

    [Fact]
    public void CheckMouseOnUIFollowsTheEventSystem()
    {
        using var farm = new Farm().Launch();
        EngineHost.PointerDown(new Vector2(100, 100), true);
        Assert.True(InputUtil.CheckMouseOnUI());
        // The pointer stays at the same place; only the host's overUI flag changes.
        EngineHost.PointerMove(new Vector2(100, 100), false);
        Assert.False(InputUtil.CheckMouseOnUI());
        EngineHost.PointerMove(new Vector2(100, 100), true);
        // Disabling the EventSystem runs its OnDisable, which clears EventSystem.current. The
        // check then gives false even though the host still reports the pointer as over UI.
        EventSystem.current.enabled = false;
        Assert.False(InputUtil.CheckMouseOnUI());
    }

    [Fact]
    public void SingletonFindsTheOneThereOrMakesOneThatOutlivesTheScene()
    {
        using var farm = new Farm().Launch();
        // Instance returns the SoundController the scene already has instead of making a new one.
        Assert.Same(farm.Scene.sound, Singleton<SoundController>.Instance);
        var made = Singleton<MouseDownUIDontMove>.Instance;
        // When none exists, Instance makes a new object named "(singleton) " followed by the type
        // name.
        Assert.Equal("(singleton) MouseDownUIDontMove", made.gameObject.name);
        Assert.Same(made, Singleton<MouseDownUIDontMove>.Instance);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Thank");
        EngineHost.Frame();
        // This uses the overloaded ==, which is true for a destroyed object whose reference still
        // exists, so the scene's SoundController is gone after the load. The made singleton
        // survives and is still the one returned.
        Assert.True(farm.Scene.sound == null);
        Assert.True(made != null);
        Assert.Same(made, Singleton<MouseDownUIDontMove>.Instance);
    }

    [Fact]
    public void SpriteMapViewportCentresOnTheScreen()
    {
        using var farm = new Farm().Launch();
        var go = new GameObject("map");
        go.transform.position = new Vector3(5, 5, 3);
        var viewport = go.AddComponent<SpriteMapViewport>();
        // Adding the component replaces x and y with minus half the screen size, putting the
        // screen centre at the origin, and keeps z at 3.
        Assert.Equal(new Vector3(-Screen.width / 2f, -Screen.height / 2f, 3), go.transform.position);
        Assert.Equal(new[] { 0f, 0f, Screen.width, Screen.height }, new[] { viewport.viewPort.x, viewport.viewPort.y, viewport.viewPort.width, viewport.viewPort.height });
    }

    [Fact]
    public void MyIsoObjectTurnsHalfAroundY()
    {
        using var farm = new Farm().Launch();
        ISO.IsoObject iso = new GameObject("iso").AddComponent<MyIsoObject>();
        // The x and z angles of 10 and 5 are discarded: true gives (0, 180, 0), and false returns
        // to zero.
        iso.transform.localEulerAngles = new Vector3(10, 0, 5);
        iso.RotateX(true);
        Assert.Equal(new Vector3(0, 180, 0), iso.transform.localEulerAngles);
        iso.RotateX(false);
        Assert.Equal(Vector3.zero, iso.transform.localEulerAngles);
    }

    [Fact]
    public void PathfindingMapsFindsAWayOnlyOnceUnlocked()
    {
        using var farm = new Farm().Launch();
        var maps = new GameObject("pathfinding").AddComponent<PathfindingMaps>();
        var map = new GameObject("maps");
        // The empty map object is handed to the component as "Maps" before InitStart.
        DataLoader.Set(maps, "Maps", map);
        maps.InitStart();
        Assert.False(maps.astar.FindPath(new Node(0, 0), new Node(5, 3)).is_reach);
        maps.UnlockMap();
        // UnlockMap moves the map to z = -10 and opens the way from (0, 0) to (5, 3).
        Assert.Equal(-10, map.transform.position.z);
        var path = maps.astar.FindPath(new Node(0, 0), new Node(5, 3));
        Assert.True(path.is_reach);
        Assert.Equal(6, path.m_path.Count);
        // Running InitData again after the unlock keeps the same 6-node path.
        maps.InitData();
        Assert.Equal(6, maps.astar.FindPath(new Node(0, 0), new Node(5, 3)).m_path.Count);
    }

    [Fact]
    public void TestMoveLogsThePathToATappedCell()
    {
        using var farm = new Farm().Launch();
        var mover = new GameObject("testMove");
        mover.transform.position = MainScene.Node(60.5f, 60.5f);
        mover.AddComponent<TestMove>();
        var log = new StringWriter();
        // This replaces the TextWriter.Null that Farm set, so TestMove's log lines are captured.
        Console.SetOut(log);
        // The target is three cells right of the mover's cell, and the logged path has 4 entries,
        // the last at index 3.
        farm.Tap(MainScene.Node(63.5f, 60.5f));
        Assert.Contains("listPath =4", log.ToString());
        Assert.Contains("listPath.m_path[3]=", log.ToString());
    }

    /// <summary>
    /// Cells (0..4, 0..1) but (0, 0) are the only free ones in 0..6 x 0..6, so a wanderer keeps to
    /// them, along the grid's lower edges.
    /// </summary>
    static void LowerEdgeCells(GameManager gm)
    {
        // Every cell of 0..6 x 0..6 that Free rejects is passed to SetArray. This leaves 9 free
        // cells: (1..4, 0) and (0..4, 1).
        for (int x = 0; x <= 6; x++)
            for (int z = 0; z <= 6; z++)
                if (!Free(new Vector3(x, z, 0))) gm.SetArray(MainScene.Node(x + 0.5f, z + 0.5f));
    }

    /// <summary>
    /// For example, (0, 1) and (4, 0) are free, while (0, 0), (5, 0) and (0, 2) are not.
    /// </summary>
    static bool Free(Vector3 cell) => cell.x >= 0 && cell.x <= 4 && cell.y >= 0 && cell.y <= 1 && (cell.x != 0 || cell.y != 0);

    /// <summary>The cells whose centre the character stands on, frame by frame.</summary>
    static HashSet<Vector3> CellsVisited(GameManager gm, Transform character, float seconds, Action everyFrame = null)
    {
        var cells = new HashSet<Vector3>();
        // The loop steps by one frame until the given time has passed.
        for (float t = 0; t < seconds; t += EngineHost.FrameStep)
        {
            everyFrame?.Invoke();
            EngineHost.Frame();
            var cell = gm.FindNodeInMaps(character.position);
            // A cell counts only when the character is within 1e-4 of its centre, so positions in
            // mid-move are skipped. The set counts a repeated stop once.
            if (Vector3.Distance(character.position, gm.NodeToCenterLocalPos(cell.x, cell.y, character.position.z)) < 1e-4f) cells.Add(cell);
        }
        return cells;
    }

    static GameObject Character(string name)
    {
        var go = new GameObject(name);
        for (int i = 0; i < 4; i++) new GameObject("facing" + i).transform.SetParent(go.transform);
        return go;
    }

    [Fact]
    public void NhanvatcontrollWandersOverFreeCells()
    {
        using var farm = new Farm().Launch();
        var gm = farm.Scene.gameManager;
        LowerEdgeCells(gm);
        var character = Character("wanderer");
        var walker = new GameObject("walker");
        // The walker is inactive while its component is added and set up, so its start-up waits
        // for SetActive(true), by which time nhanvat, speed and checkmove are in place.
        walker.SetActive(false);
        var control = walker.AddComponent<Nhanvatcontroll>();
        DataLoader.Set(control, "nhanvat", character);
        control.speed = 1;
        control.checkmove = true;
        walker.SetActive(true);
        EngineHost.Frame();
        // It starts on the centre of the free cell it drew.
        var start = gm.FindNodeInMaps(character.transform.position);
        Assert.True(Free(start), start + " is not free");
        Assert.True(Vector3.Distance(gm.NodeToCenterLocalPos(start.x, start.y, 0), character.transform.position) < 1e-4f);
        // Each arrival stops it with its next step picked; the caller sends it on.
        var cells = CellsVisited(gm, character.transform, 3, () => control.checkmove = true);
        Assert.True(cells.Count >= 2, "visited " + string.Join(" ", cells));
        Assert.All(cells, c => Assert.True(Free(c), c + " is not free"));
    }

    [Fact]
    public void NhanvatdichuyenWandersOverFreeCells()
    {
        using var farm = new Farm().Launch();
        var gm = farm.Scene.gameManager;
        LowerEdgeCells(gm);
        var character = Character("wanderer");
        // The character starts on the centre of cell (3, 1), one of the free cells.
        character.transform.position = gm.NodeToCenterLocalPos(3, 1, 0);
        character.AddComponent<Nhanvatdichuyen>().speed = 1;
        EngineHost.Frame();
        var cells = CellsVisited(gm, character.transform, 12);
        Assert.True(cells.Count >= 2, "visited " + string.Join(" ", cells));
        Assert.All(cells, c => Assert.True(Free(c), c + " is not free"));
    }

    [Fact]
    public void BtnClickPlaySoundPlaysOnceAClickThroughReEnables()
    {
        using var farm = new Farm().Launch();
        var gc = farm.Scene.gameController;
        // The main UI is switched off, on and off again before the click, and the click must still
        // add exactly one sound0.
        gc.tatUIMain(false);
        gc.tatUIMain(true);
        gc.tatUIMain(false);
        // Played is the stub AudioSource's record of clip names, in the order they were played.
        var sounds = farm.Scene.sound.transform.GetChild(1).GetComponent<AudioSource>().played;
        int before = sounds.Count(s => s == "sound0");
        farm.Click(farm.Scene.btnSetting);
        Assert.Equal(before + 1, sounds.Count(s => s == "sound0"));
    }

    [Fact]
    public void MouseDownUIDontMoveKeepsATapFromWalkingThePlayer()
    {
        using var farm = Farm.AfterTutorial();
        farm.Run(1);
        var panel = new GameObject("panel");
        // PolygonCollider2D defaults to a 1 x 1 box, so a tap on the panel's position hits it.
        panel.transform.position = MainScene.Node(53.5f, 50.5f);
        panel.AddComponent<PolygonCollider2D>();
        panel.AddComponent<MouseDownUIDontMove>();
        var start = farm.Scene.player.transform.position;
        farm.Tap(panel);
        // Right after the tap the flag is set, and it is clear again within 1.1 seconds; meanwhile
        // the player has not moved.
        Assert.True(Util.mouseDown);
        farm.Run(1.1f);
        Assert.False(Util.mouseDown);
        Assert.Equal(start, farm.Scene.player.transform.position);
    }
}
