using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the farm as a player would: launches the start's main scene on a save of its own,
/// runs frames, taps and drags with the pointer, presses buttons.
/// </summary>
public class Farm : IDisposable
{
    public readonly string SavePath = Path.Combine(Path.GetTempPath(), "farm-" + Guid.NewGuid().ToString("N") + ".save");
    public MainScene Scene;

    public Farm()
    {
        Console.SetOut(TextWriter.Null);
    }

    public Farm Launch()
    {
        Scene = MainScene.Launch(SavePath);
        EngineHost.Frame();
        return this;
    }

    /// <summary>Saves, then starts the game again on the same save, as a second launch.</summary>
    public Farm Relaunch()
    {
        PlayerPrefs.Save();
        return Launch();
    }

    /// <summary>A farm whose tutorial is over: a first launch, then the tutorial flag set and a relaunch.</summary>
    public static Farm AfterTutorial()
    {
        var farm = new Farm().Launch();
        farm.Run(2);
        PlayerPrefsController.setHuongdan(1);
        return farm.Relaunch();
    }

    public void Run(float seconds)
    {
        EngineHost.Run(seconds);
    }

    public static Vector2 Screen(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>A short press and release on a world point.</summary>
    public void Tap(Vector3 world)
    {
        EngineHost.PointerDown(Screen(world));
        EngineHost.Frame();
        EngineHost.PointerUp();
        EngineHost.Frame();
    }

    public void Tap(GameObject go, float dy = 0)
    {
        var pos = go.transform.position;
        pos.y += dy;
        Tap(pos);
    }

    public void Click(Button button)
    {
        Assert.True(button.gameObject.activeInHierarchy, button.gameObject.name + " is not shown");
        button.onClick.Invoke();
        EngineHost.Frame();
    }

    /// <summary>
    /// Drags a UI item (a tool, feed or product) as the event system does: press on it, OnDrag,
    /// then the pointer moves over the given world points, a few frames each, and is released.
    /// </summary>
    public void Drag(GameObject item, params Vector3[] path)
    {
        EngineHost.PointerDown(Screen(item.transform.position), true);
        item.GetComponent<DragObj>().OnDrag(null);
        EngineHost.Frame();
        foreach (var point in path)
        {
            EngineHost.PointerMove(Screen(point));
            EngineHost.Frame();
            EngineHost.Frame();
        }
        EngineHost.PointerUp();
        EngineHost.Frame();
    }

    /// <summary>The tool pop-up's draggable item (cvObj[1]), shown by a tap.</summary>
    public static GameObject Tool()
    {
        return EngineHost.SceneObjects.Last(o => o.GetComponent<DragObj>() != null && o.transform.parent != null && o.transform.parent.parent != null && o.transform.parent.parent.gameObject.name.StartsWith("cvTool") && o.activeInHierarchy);
    }

    public static GameObject Building(string tag, int index = 0)
    {
        return GameObject.FindGameObjectsWithTag(tag)[index];
    }

    public void Dispose()
    {
        File.Delete(SavePath);
    }
}
