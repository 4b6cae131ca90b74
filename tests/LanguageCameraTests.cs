using System;
using System.Linq;
using BitBenderGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageCameraTests
{
    /// <summary>
    /// The setting dialog's title and a message from the order board, with a Vietnamese and then an
    /// English system language.
    /// </summary>
    [Fact]
    public void LabelsAndMessagesFollowTheSystemLanguage()
    {
        Assert.Equal(("CÀI ĐẶT", "Không đủ hàng hóa"), PlayIn("vi_VN.UTF-8"));
        Assert.Equal(("SETTING", "Not enough goods"), PlayIn("en_US.UTF-8"));
    }

    /// <summary>Opens the setting dialog, then tries to send an order with an empty barn.</summary>
    static (string label, string message) PlayIn(string lang)
    {
        string saved = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", lang);
        try
        {
            using var farm = Farm.AfterTutorial();
            farm.Click(farm.Scene.btnSetting);
            string label = EngineHost.SceneObjects.Single(o => o.name == "SETTING").GetComponent<Text>().text;
            farm.Click(Find(farm.Scene.dialogs[0], "btnClose"));
            farm.Run(0.3f);
            farm.Tap(farm.Scene.orderHouse.gameObject, 0.78f);
            farm.Click(farm.Scene.btnSend);
            string message = EngineHost.SceneObjects.Single(o => o.name == "cvText(Clone)").transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
            return (label, message);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", saved);
        }
    }

    /// <summary>
    /// The launch views the player on its saved cell; a drag locks the touch camera until release; opening a factory
    /// moves the view over 0.5 s to 1.2 above it and eases the zoom to cameraZoom, landing on it
    /// even after a long frame; camView moves the view the same way.
    /// </summary>
    [Fact]
    public void TheCameraViewsWhatIsOpenedAndLocksWhileDragging()
    {
        using var farm = Farm.AfterTutorial();
        farm.Run(1);
        farm.Tap(MainScene.Node(52, 50));
        farm.Run(3);
        farm.Relaunch();
        var scene = farm.Scene;
        var cam = scene.camera;
        farm.Run(0.5f);
        AssertAt(MainScene.Node(52, 50) + new Vector3(0, 1.2f, -10), cam.transform.position);

        EngineHost.PointerDown(Farm.Screen(Farm.Building("caychanh").transform.position + new Vector3(0, 0.5f, 0)));
        farm.Run(1.3f);
        EngineHost.PointerMove(Farm.Screen(MainScene.Node(38.5f, 50.5f)));
        EngineHost.Frame();
        Assert.True(MobileTouchCamera.checkCamFollow);
        EngineHost.PointerUp();
        EngineHost.Frame();
        Assert.False(MobileTouchCamera.checkCamFollow);
        farm.Click(Find(EngineHost.SceneObjects.Last(o => o.name == "buttons"), "btnNo"));

        var windmill = Farm.Building("coixaygio");
        var start = cam.transform.position;
        farm.Tap(windmill, 0.78f);
        var target = windmill.transform.GetChild(0).position + new Vector3(0, 1.2f, 0);
        target.z = -10;
        float size = cam.orthographicSize;
        for (int i = 0; i < 10; i++)
        {
            EngineHost.Frame();
            Assert.InRange(cam.orthographicSize, scene.gameController.cameraZoom + 0.01f, size - 0.01f);
            size = cam.orthographicSize;
        }
        AssertAt(Vector3.Lerp(start, target, 0.2f / 0.5f), cam.transform.position);
        farm.Run(0.3f);
        AssertAt(target, cam.transform.position);
        EngineHost.FrameStep = 0.5f;
        try { EngineHost.Frame(); }
        finally { EngineHost.FrameStep = 0.02f; }
        Assert.Equal(scene.gameController.cameraZoom, cam.orthographicSize);

        var npc = scene.npcs[1].transform.position;
        scene.gameController.camView(npc);
        farm.Run(0.5f);
        AssertAt(new Vector3(npc.x, npc.y + 1.2f, -10), cam.transform.position);
    }

    static void AssertAt(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, actual + " is not " + expected);
    }

    static Button Find(GameObject parent, string name)
    {
        return EngineHost.SceneObjects.Last(o => o.name == name && o.activeInHierarchy && o.transform.parent == parent.transform).GetComponent<Button>();
    }
}
