/*
 * Tests the quest panel in a simulated farm scene. Each test seeds saved progress through
 * PlayerPrefs or PlayerPrefsController, then relaunches or launches the scene so the seed is read
 * at start, and runs frames. It then reads the panel's Text lines by child name and checks what
 * was saved. Line and Complete find UI by name and by child index, so they tie the tests to the
 * panel and dialog layout.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestTests
{
    static Text Line(Farm farm, string name)
    {
        // Only the panel's direct children are searched, by exact GameObject name. First throws
        // when no child matches, so a missing line ends the test with an exception rather than a
        // failed assertion.
        var panel = farm.Scene.questPanel.transform;
        return Enumerable.Range(0, panel.childCount).Select(panel.GetChild).First(t => t.gameObject.name == name).GetComponent<Text>();
    }

    /// <summary>
    /// The complete button is taken as child index 1 of the quest info dialog. A reordered dialog
    /// would make this click a different control.
    /// </summary>
    static Button Complete(Farm farm) => farm.Scene.dialogInforNv.transform.GetChild(1).GetComponent<Button>();

    [Fact]
    public void SellingTheQuestOrderCompletesQuestZeroForQuestOne()
    {
        using var farm = Farm.AfterTutorial();
        // A flour (product 15) in the storehouse, from the windmill.
        PlayerPrefs.SetInt("vpkho15", 1);
        // The stock is written before Relaunch so that the new scene reads it at start.
        farm.Relaunch();
        farm.Run(1);
        Assert.Equal("Sell 1 flour", Line(farm, "txtName").text);
        Assert.Equal("Sell: 0/1", Line(farm, "sell").text);
        // Child 5 of the panel is taken as the tick. It is captured once, so the later checks look
        // at the same object before and after the sale.
        var tick = farm.Scene.questPanel.transform.GetChild(5).gameObject;
        Assert.False(tick.activeInHierarchy);

        farm.Tap(farm.Scene.orderHouse.gameObject, 0.78f);
        // Single throws unless slot 0's order has exactly one entry. That entry must be id 15, the
        // seeded product.
        Assert.Equal(15, farm.Scene.orderHouse.listOrders[0].nguyenLieus.Single().idsanpham);
        farm.Click(farm.Scene.btnSend);
        Assert.Equal("Sell: 1/1", Line(farm, "sell").text);
        Assert.True(tick.activeInHierarchy);
        farm.Run(0.5f);

        farm.Click(farm.Scene.btnNhiemvu);
        Assert.True(farm.Scene.dialogInforNv.activeInHierarchy);
        farm.Click(Complete(farm));
        farm.Run(0.5f);
        Assert.False(farm.Scene.dialogInforNv.activeInHierarchy);
        // Completing quest 0 moves the saved quest index to 1 and counts one completion in the
        // Util.htnhiemvu daily task.
        Assert.Equal(1, PlayerPrefsController.getNhiemvu());
        Assert.Equal("Harvest 10 wheat", Line(farm, "txtName").text);
        Assert.Equal("Harvest: 0/10", Line(farm, "harvest").text);
        Assert.False(Line(farm, "sell").gameObject.activeInHierarchy);
        Assert.False(tick.activeInHierarchy);
        Assert.Equal(1, PlayerPrefsController.getDailyTask(Util.htnhiemvu));
    }

    [Fact]
    public void ASellingQuestComesWithItsOrderAndCountsOnlyNewSales()
    {
        using var farm = Farm.AfterTutorial();
        // At quest 3 (collect 5 eggs) with the eggs collected and 2 wheat sold before.
        PlayerPrefsController.setNhiemvu(3);
        PlayerPrefs.SetInt("thuhoach10", 5);
        PlayerPrefs.SetInt("Banhang0", 2);
        farm.Relaunch();
        farm.Run(1);
        farm.Click(farm.Scene.btnNhiemvu);
        // Completing quest 3 here moves the player to the selling quest checked below. The 2 sales
        // seeded in Banhang0 must not show in its 0/3 count.
        farm.Click(Complete(farm));

        Assert.Equal("Sell 3 wheat", Line(farm, "txtName").text);
        Assert.Equal("Sell: 0/3", Line(farm, "sell").text);
        // The order in slot 0 matches the quest: one entry, id 0, amount 3.
        var order = farm.Scene.orderHouse.listOrders[0].nguyenLieus.Single();
        Assert.Equal(0, order.idsanpham);
        Assert.Equal(3, order.soluong);
    }

    [Fact]
    public void TheTutorialsSaleGivesOrderSlotZeroBackToQuestZero()
    {
        // A first launch whose random orders (seed 4) ask no flour, nor does the one that replaces
        // the tutorial's sold order.
        using var farm = new Farm();
        farm.Scene = MainScene.Launch(farm.SavePath, 4);
        EngineHost.Frame();
        // The tutorial's last part from step 13, with the harvested wheat in the barn: the player
        // walks to the order NPC, sells the tutorial's wheat order in slot 0, collects the balloon
        // and closes the level-up.
        PlayerPrefsController.addKho(0, 2);
        Util.vitri = 13;
        // Ten seconds let the player reach the order NPC before the talk buttons are clicked.
        farm.Run(10);
        farm.Click(farm.Scene.btnNpcTalk);
        farm.Click(farm.Scene.btnPlayerTalk);
        Assert.Equal(0, farm.Scene.orderHouse.listOrders[0].nguyenLieus.Single().idsanpham);
        // This is the slot 0 order button, the same path that TradeTests.OrderButton uses.
        farm.Click(farm.Scene.dialogOrder.transform.GetChild(0).GetChild(5).GetChild(0).GetComponent<Button>());
        farm.Click(farm.Scene.btnSend);
        // The wait covers the balloon's trip before the tap that collects it.
        farm.Run(23);
        farm.Tap(farm.Scene.orderHouse.gameObject, 0.78f);
        farm.Run(2.5f);
        farm.Click(farm.Scene.btnNpcTalk);
        // The last child of dialogs[8] is taken as the level-up dialog's close button.
        farm.Click(farm.Scene.dialogs[8].transform.GetChild(farm.Scene.dialogs[8].transform.childCount - 1).GetComponent<Button>());
        // getHuongdan returning false shows the tutorial has ended.
        Assert.False(PlayerPrefsController.getHuongdan());

        var order = farm.Scene.orderHouse.listOrders[0].nguyenLieus.Single();
        Assert.Equal(15, order.idsanpham);
        Assert.Equal(1, order.soluong);
    }
}
