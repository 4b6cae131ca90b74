using UnityEngine;
using Xunit;

public class FirstLaunchTests
{
    [Fact]
    public void AFreshSaveStartsTheFarm()
    {
        using var farm = new Farm().Launch();
        farm.Run(2);
        Assert.Equal("1", farm.Scene.txtLevel.text);
        Assert.Equal("0/10", farm.Scene.txtExp.text);
        Assert.Equal("500", farm.Scene.txtGold.text);
        Assert.Equal("10", farm.Scene.txtGem.text);
        Assert.Equal(50, PlayerPrefsController.getKho(Util.khonongsan));
        Assert.Equal(50, PlayerPrefsController.getKho(Util.khosanpham));
        foreach (var tag in new[] { "OdatLuami", "coixaygio", "caychanh", "conga" })
        {
            var building = Farm.Building(tag);
            var anchor = farm.Scene.gameManager.posNew(PlayerPrefsController.getVitri(tag, 0));
            Assert.Equal((Vector2)anchor, (Vector2)building.transform.position);
            var cell = farm.Scene.gameManager.FindNodeInMaps(building.transform.position);
            Assert.Equal(1, farm.Scene.gameManager.myArray[(int)cell.x, (int)cell.y]);
        }
        Assert.Equal(6, farm.Scene.orderHouse.listOrders.Count);
        Assert.All(farm.Scene.orderHouse.listOrders, o => Assert.NotEmpty(o.nguyenLieus));
    }
}
