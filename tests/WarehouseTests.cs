/*
 * Checks the shared barn and storehouse dialog after the tutorial. Harvesting the four plots puts
 * 8 wheat in the barn, while the storehouse stays empty and its upgrade trades gems for space.
 * Both buildings open the same dialogKho object, so its content list, usage text and empty marker
 * are looked up once and read again after each tap.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WarehouseTests
{
    /// <summary>
    /// Searches direct children only, and First throws when no child has the name.
    /// </summary>
    static Transform Child(Transform t, string name) => Enumerable.Range(0, t.childCount).Select(t.GetChild).First(c => c.gameObject.name == name);

    [Fact]
    public void TheBarnShowsTheHarvestAndTheStorehouseUpgradesForGems()
    {
        using var farm = Farm.AfterTutorial();
        farm.Run(1);
        var kho = farm.Scene.dialogKho.transform;
        var content = Child(kho, "content");
        var used = Child(kho, "txtSlKho").GetComponent<Text>();
        var none = Child(kho, "No Materials").gameObject;

        // The first wheat is ready: the harvest tool over the four plots gives 4 x 2 wheat.
        var field = Farm.Building("OdatLuami").transform.GetChild(0);
        var plots = Enumerable.Range(1, 4).Select(i => field.GetChild(i).position).ToArray();
        farm.Tap(plots[0]);
        farm.Drag(Farm.Tool(), plots);
        farm.Run(1);

        farm.Tap(farm.Scene.barn, 0.78f);
        Assert.True(kho.gameObject.activeInHierarchy);
        var row = content.GetChild(0);
        Assert.Equal(1, content.childCount);
        Assert.Equal(0, row.GetComponent<ItemKho>().idsp);
        Assert.Equal("wheat", row.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal("8", row.GetChild(1).GetComponent<Text>().text);
        Assert.False(none.activeInHierarchy);
        // Shows 8 of the barn's 50 places used.
        Assert.Equal("8/50", used.text);
        farm.Click(Child(kho, "btnClose").GetComponent<Button>());
        farm.Run(0.5f);

        farm.Tap(farm.Scene.storehouse, 0.78f);
        Assert.Equal(0, content.childCount);
        Assert.True(none.activeInHierarchy);
        Assert.Equal("0/50", used.text);
        // 10 gems: the first upgrade costs 5 and adds 25 places, the second costs 10 and is refused.
        var upgrade = Child(kho, "btnUpgrade").GetComponent<Button>();
        // Starting from 10 gems, paying 5 leaves 5 and raises capacity from 50 to 75. The next
        // upgrade costs 10, which is more than 5, so the second click changes neither gems nor
        // capacity.
        Assert.Equal("5", Child(upgrade.transform, "gem").GetComponent<Text>().text);
        farm.Click(upgrade);
        Assert.Equal(5, PlayerPrefsController.getGem());
        Assert.Equal("0/75", used.text);
        Assert.Equal("10", Child(upgrade.transform, "gem").GetComponent<Text>().text);
        farm.Click(upgrade);
        Assert.Equal(5, PlayerPrefsController.getGem());
        // Only the storehouse's capacity grew; the barn keeps 50.
        Assert.Equal(75, PlayerPrefsController.getKho(Util.khosanpham));
        Assert.Equal(50, PlayerPrefsController.getKho(Util.khonongsan));
    }
}
