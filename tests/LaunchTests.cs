using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests
{
    /// <summary>
    /// A fresh save: the starting purse and warehouses, the four starting buildings on their
    /// anchors and claiming their cells, the fixed buildings where the scene put them, six orders
    /// (the first is the first quest's 15 x1), and the main screen showing it.
    /// </summary>
    [Fact]
    public void AFreshSaveStartsTheFarm()
    {
        using var farm = new Farm().Launch();
        farm.Run(0.1f);
        var scene = farm.Scene;
        Assert.Equal("1", scene.txtLevel.text);
        Assert.Equal("0/10", scene.txtExp.text);
        Assert.Equal("500", scene.txtGold.text);
        Assert.Equal("10", scene.txtGem.text);
        Assert.Equal(50, PlayerPrefsController.getKho(Util.khonongsan));
        Assert.Equal(50, PlayerPrefsController.getKho(Util.khosanpham));
        string[] tags = { "OdatLuami", "coixaygio", "caychanh", "conga" };
        string[] anchors = { "tfOdatBandau", "tfCoixaygiobandau", "tfCaychanh", "tfConga" };
        for (int i = 0; i < tags.Length; i++)
        {
            var building = Assert.Single(GameObject.FindGameObjectsWithTag(tags[i]));
            AssertAt(EngineHost.SceneObjects.Single(o => o.name == anchors[i]).transform.position, building);
            var cell = scene.gameManager.FindNodeInMaps(building.transform.position);
            Assert.Equal(1, scene.gameManager.myArray[(int)cell.x, (int)cell.y]);
        }
        AssertAt(MainScene.Node(40, 40), scene.orderHouse.gameObject);
        AssertAt(MainScene.Node(57, 40), scene.barn);
        AssertAt(MainScene.Node(40, 57), scene.storehouse);
        var orders = Orders(scene);
        Assert.Equal(6, orders.Length);
        Assert.Equal("15x1", orders[0]);
        Assert.All(orders, o => Assert.NotEmpty(o));
    }

    /// <summary>
    /// A second start restores what the first left in the save: a building moved and flipped by
    /// the player, one whose saved place and flip were set, the player's and the NPCs' cells, the
    /// orders, and a balloon sent away, which is collected at once.
    /// </summary>
    [Fact]
    public void ARelaunchRestoresTheFarm()
    {
        using var farm = Farm.AfterTutorial();
        var scene = farm.Scene;
        PlayerPrefsController.addKho(15, 1);
        farm.Run(1);
        // Press and hold the lemon tree, drag it to cell (38, 50), flip it and confirm.
        EngineHost.PointerDown(Farm.Screen(Farm.Building("caychanh").transform.position + new Vector3(0, 0.5f, 0)));
        farm.Run(1.3f);
        EngineHost.PointerMove(Farm.Screen(MainScene.Node(38.5f, 50.5f)));
        EngineHost.Frame();
        EngineHost.PointerUp();
        EngineHost.Frame();
        farm.Click(MoveBarButton("btnRotate"));
        farm.Click(MoveBarButton("btnYes"));
        PlayerPrefsController.setVitri("nhakho", 0, -1, MainScene.Node(30, 62).x, MainScene.Node(30, 62).y);
        // The player walks to cell (53, 50); the NPCs rest, then wander.
        farm.Run(1);
        farm.Tap(MainScene.Node(53.5f, 50.5f));
        farm.Run(20);
        // Order 0 (the quest's 15 x1, now in the barn) goes by balloon.
        farm.Tap(scene.orderHouse.gameObject, 0.78f);
        farm.Click(scene.btnSend);
        var orders = Orders(scene);
        var npcs = Enumerable.Range(0, 4).Select(PlayerPrefsController.getPosnpc).ToArray();
        int gold = PlayerPrefsController.getGold() + PlayerPrefsController.getGoldOrder();

        farm.Relaunch();
        scene = farm.Scene;
        var gm = scene.gameManager;
        var tree = Farm.Building("caychanh");
        AssertAt(MainScene.Node(38, 50), tree);
        Assert.Equal(-1, tree.transform.localScale.x);
        Assert.Equal(1, gm.myArray[38, 50]);
        AssertAt(MainScene.Node(30, 62), scene.storehouse);
        Assert.Equal(-1, scene.storehouse.transform.localScale.x);
        AssertAt(MainScene.Node(53, 50), scene.player);
        Assert.Equal(1, gm.myArray[53, 50]);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(npcs[i], scene.npcs[i].transform.position);
            var cell = gm.FindNodeInMaps(npcs[i]);
            Assert.Equal(1, gm.myArray[(int)cell.x, (int)cell.y]);
        }
        Assert.Equal(orders, Orders(scene));
        farm.Tap(scene.orderHouse.gameObject, 0.78f);
        farm.Run(3);
        Assert.Equal(gold.ToString(), scene.txtGold.text);
    }

    /// <summary>Escape opens the exit dialog; Exit loads the closing scene, which shows its ad and quits 3 s later.</summary>
    [Fact]
    public void EscapeThenExitShowsTheClosingAdAndQuits()
    {
        using var farm = Farm.AfterTutorial();
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        EngineHost.SetKey(KeyCode.Escape, false);
        Assert.True(farm.Scene.dialogs[5].activeInHierarchy);
        var fade = EngineHost.SceneObjects.Single(o => o.name == "mandem");
        Assert.False(fade.activeInHierarchy);
        var log = new StringWriter();
        Console.SetOut(log);
        farm.Click(farm.Scene.btnExit);
        Assert.True(fade.activeInHierarchy);
        farm.Run(0.4f);
        Assert.Contains(EngineHost.SceneObjects, o => o.GetComponent<Thanks>() != null);
        Assert.DoesNotContain(EngineHost.SceneObjects, o => o.GetComponent<GameController>() != null);
        Assert.Contains("Ad: full-screen ad shown", log.ToString());
        farm.Run(2.8f);
        Assert.False(EngineHost.QuitRequested);
        farm.Run(0.2f);
        Assert.True(EngineHost.QuitRequested);
    }

    /// <summary>During the tutorial, Escape held down shows one warning each 2 s and no exit dialog.</summary>
    [Fact]
    public void EscapeDuringTheTutorialWarnsInstead()
    {
        using var farm = new Farm().Launch();
        EngineHost.SetKey(KeyCode.Escape, true);
        farm.Run(1);
        Assert.False(farm.Scene.dialogs[5].activeInHierarchy);
        var warning = Assert.Single(Warnings());
        Assert.Equal("Please complete the initial tutorial before exiting the game", warning.text);
        farm.Run(1.5f);
        Assert.NotSame(warning, Assert.Single(Warnings()));
    }

    static Text[] Warnings()
    {
        return EngineHost.SceneObjects.Where(o => o.name == "cvText(Clone)").Select(o => o.transform.GetChild(0).GetChild(0).GetComponent<Text>()).ToArray();
    }

    static void AssertAt(Vector3 expected, GameObject go)
    {
        Assert.True(Vector3.Distance((Vector2)expected, (Vector2)go.transform.position) < 1e-3f, go.name + " is at " + go.transform.position + ", not " + expected);
    }

    static string[] Orders(MainScene scene)
    {
        return scene.orderHouse.listOrders.Select(o => string.Join(",", o.nguyenLieus.Select(n => n.idsanpham + "x" + n.soluong))).ToArray();
    }

    static Button MoveBarButton(string name)
    {
        return EngineHost.SceneObjects.Last(o => o.name == name && o.activeInHierarchy).GetComponent<Button>();
    }
}
