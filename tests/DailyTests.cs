/*
 * Drives the daily dialog, dialogs[6], in a farm whose tutorial is over. The first test checks
 * that harvesting and feeding count toward their tasks, that the points light up the first box,
 * and that this box pays only once. The second test takes today's gift once. It then moves the
 * saved day back one and relaunches, expecting the task counts to reset and the next day's gift to
 * be offered. Find walks a path of child names from a root, and Text, Shown and Btn read the
 * label, the visibility or the button at that path.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyTests
{
    /// <summary>The descendant reached by the given child names.</summary>
    static Transform Find(GameObject root, params string[] names)
    {
        var t = root.transform;
        // Each name is matched only among the current transform's direct children, taking the
        // first match. First throws if no child has that name, so a renamed node fails the test
        // here.
        foreach (var name in names) t = Enumerable.Range(0, t.childCount).Select(t.GetChild).First(c => c.gameObject.name == name);
        return t;
    }

    /// <summary>
    /// In the stub, GetComponent&lt;Text&gt; adds a blank Text when there is none, so a node
    /// without a label reads as "" instead of failing.
    /// </summary>
    static string Text(GameObject root, params string[] names) => Find(root, names).GetComponent<Text>().text;

    /// <summary>
    /// This uses activeInHierarchy, so a node counts as hidden whenever any ancestor, including the
    /// dialog itself, is inactive.
    /// </summary>
    static bool Shown(GameObject root, params string[] names) => Find(root, names).gameObject.activeInHierarchy;

    static Button Btn(GameObject root, params string[] names) => Find(root, names).GetComponent<Button>();

    [Fact]
    public void HarvestingAndFeedingCountTheirTasksAndABoxPaysOnce()
    {
        using var farm = Farm.AfterTutorial();
        // 12 farm goods already counted today.
        PlayerPrefsController.setDailyTask(Util.thnongsan, 12);
        farm.Run(1);
        var daily = farm.Scene.dialogs[6];
        var dot = Find(farm.Scene.btnTask.gameObject, "chamdoDaily").gameObject;
        Assert.False(dot.activeInHierarchy);

        // The first wheat is ready: the harvest tool over the four plots gives 4 x 2 wheat.
        var field = Farm.Building("OdatLuami").transform.GetChild(0);
        // Range(1, 4) yields children 1, 2, 3 and 4 of the field's first child, so child 0 is
        // skipped.
        var plots = Enumerable.Range(1, 4).Select(i => field.GetChild(i).position).ToArray();
        // The tap on the first plot shows the tool pop-up that Farm.Tool() looks for, and the drag
        // then passes over all four plots.
        farm.Tap(plots[0]);
        farm.Drag(Farm.Tool(), plots);
        // Four plots at 2 each give 8.
        Assert.Equal(8, PlayerPrefsController.getVpKho(0));
        // Feed the chicken (2 wheat).
        farm.Run(1);
        var chicken = Farm.Building("conga").transform.GetChild(0).gameObject;
        farm.Tap(chicken);
        farm.Drag(Farm.Tool(), chicken.transform.position);
        // Feeding takes 2 of the 8, leaving 6.
        Assert.Equal(6, PlayerPrefsController.getVpKho(0));
        Assert.True(dot.activeInHierarchy, "the red dot");

        farm.Run(1.2f);
        farm.Click(farm.Scene.btnTask);
        // The 12 set at the start plus the 8 harvested make 20, which meets the target of 20. The
        // single feeding shows as 1/5 on task3.
        Assert.Equal("20/20", Text(daily, "panel", "tasks", "task0", "count"));
        Assert.True(Shown(daily, "panel", "tasks", "task0", "done"));
        Assert.Equal("1/5", Text(daily, "panel", "tasks", "task3", "count"));
        Assert.False(Shown(daily, "panel", "tasks", "task3", "done"));
        // With 20 points, box0 is takeable and box1 is not yet.
        Assert.Equal("20", Text(daily, "panel", "tasks", "txtPts"));
        Assert.True(Shown(daily, "panel", "tasks", "box0", "takeable"));
        Assert.False(Shown(daily, "panel", "tasks", "box1", "takeable"));

        int gold = PlayerPrefsController.getGold();
        farm.Click(Btn(daily, "panel", "tasks", "box0"));
        Assert.Equal(gold + 100, PlayerPrefsController.getGold());
        Assert.True(Shown(daily, "panel", "tasks", "box0", "Recevied"));
        // Click asserts that the button is shown, so box0 must stay visible after it is claimed;
        // gold must not rise a second time.
        farm.Click(Btn(daily, "panel", "tasks", "box0"));
        Assert.Equal(gold + 100, PlayerPrefsController.getGold());
    }

    [Fact]
    public void TodaysGiftIsTakenOnceAndTheNextDayOffersTheNext()
    {
        using var farm = Farm.AfterTutorial();
        farm.Run(1);
        var daily = farm.Scene.dialogs[6];
        int gold = PlayerPrefsController.getGold();
        farm.Click(farm.Scene.btnTask);
        farm.Click(Btn(daily, "panel", "tabGift"));
        Assert.True(Shown(daily, "panel", "gifts", "days", "day0", "today"));
        // Day0 is today's gift and offers +100.
        Assert.Equal("+100", Text(daily, "panel", "gifts", "days", "day0", "amount"));
        // Tomorrow's gift is not offered today.
        farm.Click(Btn(daily, "panel", "gifts", "days", "day1"));
        Assert.Equal(gold, PlayerPrefsController.getGold());
        farm.Click(Btn(daily, "panel", "gifts", "days", "day0"));
        Assert.Equal(gold + 100, PlayerPrefsController.getGold());

        // Half a second after the gift is taken the dialog is closed, so btnTask has to reopen it.
        farm.Run(0.5f);
        Assert.False(daily.activeInHierarchy);
        farm.Click(farm.Scene.btnTask);
        farm.Click(Btn(daily, "panel", "tabGift"));
        Assert.True(Shown(daily, "panel", "gifts", "days", "day0", "taken"));
        // Day0 is now marked taken, and clicking it again leaves gold at +100.
        farm.Click(Btn(daily, "panel", "gifts", "days", "day0"));
        Assert.Equal(gold + 100, PlayerPrefsController.getGold());

        // The next day: the save's day set back one, yesterday's tasks counted, and a new start.
        var now = DateTime.Now;
        // Setting the saved day back one makes the relaunch treat today as a new day. The count of
        // 20 stands for yesterday's finished task, which the new day should clear to 0/20.
        PlayerPrefsController.setDayGame(now.Day - 1, now.Month, now.Year);
        PlayerPrefsController.setDailyTask(Util.thnongsan, 20);
        // Relaunch saves PlayerPrefs first, so the changed day and count reach the new launch.
        farm.Relaunch();
        farm.Run(1);
        // The relaunch builds a new scene, so the dialog must be looked up again.
        daily = farm.Scene.dialogs[6];
        farm.Click(farm.Scene.btnTask);
        Assert.Equal("0/20", Text(daily, "panel", "tasks", "task0", "count"));
        farm.Click(Btn(daily, "panel", "tabGift"));
        Assert.True(Shown(daily, "panel", "gifts", "days", "day1", "today"));
        farm.Click(Btn(daily, "panel", "gifts", "days", "day1"));
        // The 100 from day0 plus 200 from day1 give gold + 300.
        Assert.Equal(gold + 300, PlayerPrefsController.getGold());
    }
}
