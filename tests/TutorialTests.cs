using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The first-launch tutorial: the player walks to each NPC, answers, and does what the
/// NPC and the guide's hand ask, through the 16 steps of Util.vitri to the daily gift.
/// </summary>
public class TutorialTests
{
    [Fact]
    public void AFirstLaunchWalksTheTutorialToItsEnd()
    {
        using var farm = new Farm().Launch();
        var s = farm.Scene;
        var mouse = s.player.GetComponent<GotoMouse>();
        Assert.False(s.btnShop.gameObject.activeInHierarchy);

        // 0-1: the player walks to Alice, who greets; two exchanges.
        NpcTalks(farm, mouse.hdPos1, 1, 1);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);
        NpcTalks(farm, mouse.hdPos1, 1, 1);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);
        Assert.Equal(2, Util.vitri);

        // 2-3: to David; his guide, then the harvest tool dragged over the four ready plots.
        NpcTalks(farm, mouse.hdPos2, 3, 2);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);
        farm.Click(Child(s.hdThuhoach, "btnContinue").GetComponent<Button>());
        var field = Farm.Building("OdatLuami").transform.GetChild(0);
        var plots = Enumerable.Range(1, 4).Select(i => field.GetChild(i).gameObject).ToArray();
        foreach (var plot in plots) farm.Drag(ToolOn(plot), plot.transform.position);
        Assert.All(plots, p => Assert.Equal("null", p.GetComponent<OdatControll>().trangthai));
        Assert.Equal(8, PlayerPrefsController.getVpKho(0));

        // Then the planting guide and the watering tool over the four plots: level 2 (100 gold).
        NpcTalks(farm, mouse.hdPos2, 3, 2);
        farm.Click(s.btnNpcTalk);
        farm.Click(Child(s.hdTrongcay, "btnContinue").GetComponent<Button>());
        foreach (var plot in plots) farm.Drag(ToolOn(plot), plot.transform.position);
        Assert.All(plots, p => Assert.Equal("phattrien", p.GetComponent<OdatControll>().trangthai));
        Assert.Equal(4, Util.vitri);
        Assert.Equal(2, PlayerPrefsController.getLevel());
        Assert.Equal(500 - 4 + 100, PlayerPrefsController.getGold());
        Assert.Equal(PlayerPrefsController.getExp() + "/" + s.gameController.targetExp[2], s.txtExp.text);
        farm.Click(Child(s.dialogs[8], "btnClose").GetComponent<Button>());
        NpcTalks(farm, mouse.hdPos2, 4, 2);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);

        // 5-7: to John; the feed dragged onto the chicken (2 wheat).
        NpcTalks(farm, mouse.hdPos3, 6, 3);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);
        var chicken = Farm.Building("conga").transform.GetChild(0).gameObject;
        farm.Drag(ToolOn(chicken), chicken.transform.position);
        Assert.Equal("phattrien", chicken.GetComponent<ConvatControll>().trangthai);
        Assert.Equal(6, PlayerPrefsController.getVpKho(0));
        NpcTalks(farm, mouse.hdPos3, 7, 3);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);

        // 8-11: to Anita; the windmill opens, flour (15) dragged onto it, finished with gems at
        // the hand's gem button, then a tap on the windmill collects it.
        NpcTalks(farm, mouse.hdPos4, 9, 4);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);
        var mill = Farm.Building("coixaygio");
        var flour = Child(mill, "item0");
        WaitHand(0, flour);
        farm.Drag(flour, mill.transform.position + new Vector3(0, 0.5f, 0));
        Assert.Equal(4, PlayerPrefsController.getVpKho(0));
        var gem = Child(mill, "btnGem");
        WaitHand(1, gem);
        int gems = PlayerPrefsController.getGem();
        farm.Click(gem.GetComponent<Button>());
        Assert.Equal(gems - 2, PlayerPrefsController.getGem());
        NpcTalks(farm, mouse.hdPos4, 11, 4);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);
        WaitHand(1, mill.transform.GetChild(0).gameObject);
        farm.Tap(mill, 0.5f);
        farm.Run(0.4f);
        Assert.Equal(1, PlayerPrefsController.getVpKho(15));
        NpcTalks(farm, mouse.hdPos4, 12, 4);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);

        // 13-15: to Dylan; the order board with the tutorial order (1 wheat), sent; the balloon
        // comes back after 22 s and a tap collects its gold.
        NpcTalks(farm, mouse.hdPos5, 14, 5);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);
        Assert.True(s.dialogOrder.activeInHierarchy);
        var order = Child(s.dialogOrder, "btnOrder0");
        WaitHand(1, order);
        farm.Click(order.GetComponent<Button>());
        WaitHand(1, s.btnSend.gameObject);
        int gold = PlayerPrefsController.getGold() + s.orderHouse.listOrders[0].gold;
        farm.Click(s.btnSend);
        Assert.Equal(3, PlayerPrefsController.getVpKho(0));
        NpcTalks(farm, mouse.hdPos5, 15, 5);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);
        NpcTalks(farm, mouse.hdPos5, 15, 5);
        farm.Click(s.btnNpcTalk);
        farm.Click(s.btnPlayerTalk);
        WaitHand(1, s.orderHouse.transform.GetChild(0).gameObject, 23);
        farm.Tap(s.orderHouse.gameObject, 0.5f);
        Assert.True(RunUntil(() => PlayerPrefsController.getGold() == gold, 3), "the balloon pays no gold");

        // 16: David's last word; its tap gives level 3 and sets the NPCs walking; closing the
        // level dialog ends the tutorial; the player's reply opens the daily gift, taken (day 0).
        NpcTalks(farm, null, 16, 2);
        farm.Click(s.btnNpcTalk);
        Assert.Equal(3, PlayerPrefsController.getLevel());
        Assert.Equal(1, PlayerPrefsController.getVpKho(50));
        farm.Click(Child(s.dialogs[8], "btnClose").GetComponent<Button>());
        Assert.False(PlayerPrefsController.getHuongdan());
        farm.Click(s.btnPlayerTalk);
        Assert.True(s.dialogs[6].activeInHierarchy);
        var day0 = Child(s.dialogs[6], "day0");
        WaitHand(1, day0);
        farm.Click(day0.GetComponent<Button>());
        farm.Run(0.3f);
        Assert.False(s.dialogs[6].activeInHierarchy);
        Assert.Equal(gold + 100, PlayerPrefsController.getGold());
        Assert.True(new[] { s.btnSetting, s.btnShop, s.btnReward, s.btnTask, s.btnNhiemvu }.All(b => b.gameObject.activeInHierarchy));
        Assert.False(s.btnNpcTalk.gameObject.activeInHierarchy || s.btnPlayerTalk.gameObject.activeInHierarchy);
        var rest = s.npcs.Take(4).Select(n => n.transform.position).ToArray();
        Assert.True(RunUntil(() => Enumerable.Range(0, 4).Any(i => s.npcs[i].transform.position != rest[i]), 20), "the NPCs stay put");
    }

    [Fact]
    public void ASecondStartGoesStraightToTheFarm()
    {
        using var farm = new Farm().Launch();
        NpcTalks(farm, farm.Scene.player.GetComponent<GotoMouse>().hdPos1, 1, 1);
        farm.Relaunch();
        var s = farm.Scene;
        var start = s.player.transform.position;
        farm.Run(3);
        Assert.False(PlayerPrefsController.getHuongdan());
        Assert.Equal(0, Util.vitri);
        Assert.Equal(start, s.player.transform.position);
        Assert.False(s.btnNpcTalk.gameObject.activeInHierarchy);
        Assert.True(s.btnShop.gameObject.activeInHierarchy);
    }

    /// <summary>
    /// Waits for the NPC's bubble (walking there first when hdPos is given): the step, the player
    /// at the waypoint, the speaker's portrait and the line shown.
    /// </summary>
    static void NpcTalks(Farm farm, Transform hdPos, int step, int portrait)
    {
        var bubble = farm.Scene.btnNpcTalk.gameObject;
        Assert.True(RunUntil(() => bubble.activeInHierarchy, 20), "no talk at step " + step);
        Assert.Equal(step, Util.vitri);
        if (hdPos != null)
        {
            Assert.Equal(hdPos.position, farm.Scene.player.transform.position);
        }
        Assert.True(bubble.transform.GetChild(portrait).gameObject.activeInHierarchy);
        var line = Child(bubble, "txt");
        Assert.True(line.activeInHierarchy && line.GetComponent<Text>().text != "");
    }

    /// <summary>The tool or feed pop-up, which the guide shows on what is to be done next.</summary>
    static GameObject ToolOn(GameObject target)
    {
        var tool = Farm.Tool();
        Assert.Equal(Flat(target.transform.position), Flat(tool.transform.parent.parent.position));
        return tool;
    }

    /// <summary>Waits for the guide's hand (handHD[id]) to point at the target.</summary>
    static void WaitHand(int id, GameObject target, float seconds = 1)
    {
        Assert.True(RunUntil(() => EngineHost.SceneObjects.Any(o => o.name == "hand" + id + "(Clone)" && Flat(o.transform.position) == Flat(target.transform.position)), seconds), "no hand on " + target.name);
    }

    static Vector3 Flat(Vector3 v)
    {
        return new Vector3(v.x, v.y, 0);
    }

    static bool RunUntil(Func<bool> done, float seconds)
    {
        float end = Time.time + seconds;
        while (!done())
        {
            if (Time.time > end) return false;
            EngineHost.Frame();
        }
        return true;
    }

    static GameObject Child(GameObject root, string name)
    {
        for (int i = 0; i < root.transform.childCount; i++)
        {
            var c = root.transform.GetChild(i).gameObject;
            var found = c.name == name ? c : Child(c, name);
            if (found != null) return found;
        }
        return null;
    }
}
