/*
 * Tests orders, the shop, moving buildings, level-ups, the video reward and the level-up shortcut.
 * Each test starts from Farm.AfterTutorial, seeds state through PlayerPrefsController, and drives
 * the scene with taps, clicks, pointer events and timed runs. The static helpers find UI by fixed
 * child indexes and names and turn map points into screen points, so they depend on the scene
 * hierarchy. Assertions check both the saved values and what is shown: Text, active objects,
 * sprites and colours. Messages collects the pop-up texts still on screen so that refusals can be
 * checked by their wording.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Orders, shop, moving buildings, levels, the video reward and the level-up shortcut.</summary>
public class TradeTests
{
    // ---------------------------------------------------------------- helpers

    /// <summary>The messages the game put up (cvText pop-ups) that are still shown.</summary>
    public static string[] Messages()
    {
        // Only parentless objects whose names start with cvText count. Each text is read from
        // child 0's child 0, so a pop-up with another shape would throw here.
        return EngineHost.SceneObjects.Where(o => o.name.StartsWith("cvText") && o.transform.parent == null)
            .Select(o => o.transform.GetChild(0).GetChild(0).GetComponent<Text>().text).ToArray();
    }

    /// <summary>
    /// Child 0 of the order dialog is the panel. Its child 1 shows the selected order's gold, and
    /// its child 5 holds one button per slot.
    /// </summary>
    static Transform OrderPanel(Farm farm) => farm.Scene.dialogOrder.transform.GetChild(0);

    static GameObject OrderButton(Farm farm, int i) => OrderPanel(farm).GetChild(5).GetChild(i).gameObject;

    /// <summary>
    /// An order is ready when the barn holds at least soluong of every idsanpham it lists. An order
    /// with no entries counts as ready, because All is true on an empty list.
    /// </summary>
    static bool Ready(Order order) => order.nguyenLieus.All(n => PlayerPrefsController.getVpKho(n.idsanpham) >= n.soluong);

    // ---------------------------------------------------------------- orders

    [Fact]
    public void AnOrderIsSentAndPaidWhenTheBalloonReturns()
    {
        using var farm = Farm.AfterTutorial();
        PlayerPrefsController.setLevel(3);
        var orders = farm.Scene.orderHouse.listOrders;
        // The goods for orders 0 and 1 are stocked before Relaunch, so those two start ready. The
        // house and its orders are read again afterwards instead of reusing the references from
        // before the relaunch.
        foreach (var n in orders[0].nguyenLieus.Concat(orders[1].nguyenLieus)) PlayerPrefsController.addKho(n.idsanpham, n.soluong);
        farm.Relaunch();
        var house = farm.Scene.orderHouse;
        orders = house.listOrders;

        // the board: as many slots as the level, ready where the barn holds the goods
        farm.Tap(house.gameObject, 0.4f);
        Assert.True(farm.Scene.dialogOrder.activeInHierarchy);
        var board = house.transform.GetChild(0).GetChild(3);
        // At level 3 only slots 0–2 show. The i < 3 test comes first, so orders[i] is never read
        // for slots 3–5. The ready mark is child 0 on the board and child 2 on the button, and it
        // must show only on visible, ready slots.
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(i < 3, OrderButton(farm, i).activeInHierarchy);
            Assert.Equal(i < 3, board.GetChild(i).gameObject.activeInHierarchy);
            Assert.Equal(i < 3 && Ready(orders[i]), board.GetChild(i).GetChild(0).gameObject.activeInHierarchy);
            Assert.Equal(i < 3 && Ready(orders[i]), OrderButton(farm, i).transform.GetChild(2).gameObject.activeInHierarchy);
        }
        Assert.True(Ready(orders[0]) && Ready(orders[1]));
        // At least one visible order must be unready, so the ready checks above are not all true.
        Assert.Contains(orders.Take(3), o => !Ready(o));

        // send: the goods go, the balloon leaves, nothing is paid yet
        var sent = orders[0];
        // Snapshot of the stock of product ids 0 to 51, compared after the send and after the
        // refused send.
        var stock = Enumerable.Range(0, 52).Select(PlayerPrefsController.getVpKho).ToArray();
        int gold = PlayerPrefsController.getGold(), exp = PlayerPrefsController.getExp();
        farm.Click(OrderButton(farm, 0).GetComponent<Button>());
        Assert.Equal(sent.gold + "", OrderPanel(farm).GetChild(1).GetComponent<Text>().text);
        farm.Click(farm.Scene.btnSend);
        // The expected stock is the snapshot minus each entry of the sent order, so goods outside
        // that order must stay unchanged.
        foreach (var n in sent.nguyenLieus) stock[n.idsanpham] -= n.soluong;
        Assert.Equal(stock, Enumerable.Range(0, 52).Select(PlayerPrefsController.getVpKho));
        // The animator on house child 0 → child 4 must have received the chathang trigger.
        Assert.Contains("chathang", house.transform.GetChild(0).GetChild(4).GetComponent<Animator>().triggers);
        farm.Run(20.5f);
        Assert.False(farm.Scene.dialogOrder.activeInHierarchy);

        // still away after 20.5 s: a tap opens the board, and another ready order is refused
        farm.Tap(house.gameObject, 0.4f);
        Assert.True(farm.Scene.dialogOrder.activeInHierarchy);
        farm.Click(OrderButton(farm, 1).GetComponent<Button>());
        Assert.True(OrderButton(farm, 1).transform.GetChild(2).gameObject.activeInHierarchy);
        farm.Click(farm.Scene.btnSend);
        // The refusal leaves the stock untouched, as the next assertion checks against the same
        // expected values.
        Assert.Contains("Please wait for the hot-air balloon to return", Messages());
        Assert.Equal(stock, Enumerable.Range(0, 52).Select(PlayerPrefsController.getVpKho));

        // replace that order: a new one in its slot, shown and saved
        var old = orders[1];
        // btnDeleteOrder replaces the selected slot 1. Describe compares the orders by content,
        // because the slot now holds a different object.
        farm.Click(farm.Scene.btnDeleteOrder);
        var fresh = house.listOrders[1];
        Assert.NotEqual(Describe(old), Describe(fresh));
        Assert.Equal(Describe(fresh), Describe(PlayerPrefsController.getListOrder()[1]));
        Assert.Equal(fresh.gold + "", OrderPanel(farm).GetChild(1).GetComponent<Text>().text);
        farm.Click(farm.Scene.btnCloseOrder);
        // The new order's goods are added so that it can be sent later.
        foreach (var n in fresh.nguyenLieus) PlayerPrefsController.addKho(n.idsanpham, n.soluong);

        // back after 22 s: a tap pays the sent order's gold and exp, even when the new order is sent before the payout
        farm.Run(5.1f);
        Assert.Equal(gold, PlayerPrefsController.getGold());
        // The first tap collects the payout and opens no board. The second tap opens it.
        farm.Tap(house.gameObject, 0.4f);
        Assert.False(farm.Scene.dialogOrder.activeInHierarchy);
        farm.Tap(house.gameObject, 0.4f);
        farm.Click(OrderButton(farm, 1).GetComponent<Button>());
        farm.Click(farm.Scene.btnSend);
        farm.Run(3);
        // Three seconds after the new order is sent, only the first order's gold and exp have been
        // added.
        Assert.Equal(gold + sent.gold, PlayerPrefsController.getGold());
        Assert.Equal(exp + sent.exp, PlayerPrefsController.getExp());
        Assert.Equal((gold + sent.gold) + "", farm.Scene.txtGold.text);
    }

    /// <summary>
    /// Joins each entry as id "x" amount, in order. For example, entries (0, 3) and (15, 1) give
    /// "0x3,15x1". Order contents match only if the entries come in the same order.
    /// </summary>
    static string Describe(Order order) => string.Join(",", order.nguyenLieus.Select(n => n.idsanpham + "x" + n.soluong));

    [Fact]
    public void AnOrderWithoutItsGoodsIsNotSent()
    {
        using var farm = Farm.AfterTutorial();
        var house = farm.Scene.orderHouse;
        Assert.False(Ready(house.listOrders[0]));
        farm.Tap(house.gameObject, 0.4f);
        farm.Click(farm.Scene.btnSend);
        // Without the goods, the balloon must not animate, no send is saved, and the board stays
        // open.
        Assert.Contains("Not enough goods", Messages());
        Assert.DoesNotContain("chathang", house.transform.GetChild(0).GetChild(4).GetComponent<Animator>().triggers);
        Assert.False(PlayerPrefsController.checkSendOrder());
        Assert.True(farm.Scene.dialogOrder.activeInHierarchy);
    }

    // ---------------------------------------------------------------- shop

    static Transform[] Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();

    /// <summary>Shop item id (its data index) in tab TabOf(id); children: 0 icon, 1 name, 2 price, 3 lock, 4 count.</summary>
    static Transform ShopItem(Farm farm, int id) => Children(ShopScroll(farm, TabOf(id)).GetChild(0).GetChild(0)).First(t => t.name == "item" + id.ToString("00"));

    /// <summary>
    /// The shop is dialogs[2]. Tab t's button is child 1 + 2t and its scroll is child 2 + 2t. For
    /// tab 2, the button is child 5 and the scroll child 6.
    /// </summary>
    static Transform ShopScroll(Farm farm, int tab) => farm.Scene.dialogs[2].transform.GetChild(2 + 2 * tab);

    static Button ShopTab(Farm farm, int tab) => farm.Scene.dialogs[2].transform.GetChild(1 + 2 * tab).GetComponent<Button>();

    /// <summary>
    /// Ids 0–9 are in tab 0, 10–17 in tab 1, 18–22 in tab 2, and 23 and above in tab 3. For
    /// example, id 10 gives 1. The same boundaries are checked cumulatively near the end of this
    /// file.
    /// </summary>
    static int TabOf(int id) => id < 10 ? 0 : id < 18 ? 1 : id < 23 ? 2 : 3;

    /// <summary>The move bar's button (0 yes, 1 no, 2 flip) over the building being placed.</summary>
    static Button MoveButton(GameObject building, int i) => Children(building.transform).First(t => t.name.StartsWith("cvMove")).GetChild(0).GetChild(i).GetComponent<Button>();

    /// <summary>
    /// A building counts as red when the green channel of its child 0 → child 0 sprite is below
    /// 0.5.
    /// </summary>
    static bool Red(GameObject building) => building.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color.g < 0.5f;

    /// <summary>Presses on a point, moves the held pointer over the given points, releases.</summary>
    static void DragOnMap(Vector3 from, params Vector3[] path)
    {
        // A frame runs after each pointer event, so the scene sees the press, every move and the
        // release separately.
        EngineHost.PointerDown(Farm.Screen(from));
        EngineHost.Frame();
        foreach (var p in path)
        {
            EngineHost.PointerMove(Farm.Screen(p));
            EngineHost.Frame();
        }
        EngineHost.PointerUp();
        EngineHost.Frame();
    }

    /// <summary>
    /// Passes when the x and y differences add up to less than 0.001; z is ignored. On failure the
    /// message gives the building's actual x and y.
    /// </summary>
    static void At(Vector3 expected, GameObject building) => Assert.True(System.Math.Abs(expected.x - building.transform.position.x) + System.Math.Abs(expected.y - building.transform.position.y) < 0.001f, building.name + " is at " + building.transform.position.x + "," + building.transform.position.y);

    /// <summary>
    /// The (int) casts truncate, so 37.9 reads cell 37. These tests treat 1 as occupied and 0 as
    /// free.
    /// </summary>
    static int Cell(Farm farm, float x, float z) => farm.Scene.gameManager.myArray[(int)x, (int)z];

    /// <summary>Presses and holds a building until it moves, then drags it to a point.</summary>
    static void HoldAndDrag(Farm farm, GameObject building, Vector3 to)
    {
        // The press lands 0.5 above the building's position. Holding 1.3 s passes the hold time,
        // which the move test places between 1.1 and 1.3 s.
        EngineHost.PointerDown(Farm.Screen(building.transform.position + new Vector3(0, 0.5f, 0)));
        farm.Run(1.3f);
        EngineHost.PointerMove(Farm.Screen(to));
        EngineHost.Frame();
        EngineHost.PointerUp();
        EngineHost.Frame();
    }

    [Fact]
    public void ABoughtBuildingIsPlacedAndPaidOnConfirm()
    {
        using var farm = Farm.AfterTutorial();
        PlayerPrefsController.setLevel(3);
        farm.Run(0.6f);
        var shop = farm.Scene.dialogs[2];
        farm.Click(farm.Scene.btnShop);
        Assert.True(shop.activeInHierarchy);
        farm.Click(ShopTab(farm, 2));
        // Only the selected tab's scroll is active; the other three are hidden.
        for (int t = 0; t < 4; t++) Assert.Equal(t == 2, ShopScroll(farm, t).gameObject.activeInHierarchy);
        farm.Click(ShopTab(farm, 0));
        Assert.True(ShopScroll(farm, 0).gameObject.activeInHierarchy);

        // the pumpkin field (level 5) is locked and says so
        Assert.True(ShopItem(farm, 2).GetChild(3).gameObject.activeInHierarchy);
        farm.Click(ShopItem(farm, 2).GetComponent<Button>());
        Assert.Contains("Unlock level 5", Messages());
        // The locked field is refused without creating any object tagged OdatBingo.
        Assert.Empty(GameObject.FindGameObjectsWithTag("OdatBingo"));

        // a corn field: none built of two, 100 gold, placed at the view's centre in move mode
        var item = ShopItem(farm, 1);
        Assert.False(item.GetChild(3).gameObject.activeInHierarchy);
        Assert.Equal("100", item.GetChild(2).GetComponent<Text>().text);
        Assert.Equal("0/2", item.GetChild(4).GetComponent<Text>().text);
        // The view centre is computed before the click. The new field must appear exactly there.
        var centre = farm.Scene.gameManager.posNew(Util.centerCamera());
        farm.Click(item.GetComponent<Button>());
        Assert.False(shop.activeInHierarchy);
        var field = Farm.Building("OdatNgo");
        At(centre, field);
        Assert.True(MoveButton(field, 0).gameObject.activeInHierarchy);

        // over the wheat field it turns red and is refused
        DragOnMap(field.transform.position + new Vector3(0, 0.5f, 0), MainScene.Node(46.5f, 45.5f));
        Assert.True(Red(field));
        farm.Click(MoveButton(field, 0));
        Assert.Contains("There is no space", Messages());
        // The refused placement takes no gold and counts no building.
        Assert.Equal(500, PlayerPrefsController.getGold());
        Assert.Equal(0, PlayerPrefsController.getBuilding("OdatNgo"));

        // on free ground it is placed, paid and counted
        DragOnMap(field.transform.position + new Vector3(0, 0.5f, 0), MainScene.Node(36.5f, 50.5f));
        Assert.False(Red(field));
        farm.Click(MoveButton(field, 0));
        // 500 − 100 = 400. The gold is taken only when the placement is confirmed.
        Assert.Equal(400, PlayerPrefsController.getGold());
        Assert.Equal("400", farm.Scene.txtGold.text);
        Assert.Equal(1, PlayerPrefsController.getBuilding("OdatNgo"));
        // Dropping at (36.5, 50.5) snaps the field to Node(36, 50). Cell (37, 51) then becomes
        // occupied.
        At(MainScene.Node(36, 50), field);
        Assert.Equal(1, Cell(farm, 37, 51));
        Assert.False(Util.checkInstance);

        // with the view on the windmill, a lemon tree is bought and cancelled: removed, nothing taken, no cell freed
        farm.Tap(Farm.Building("coixaygio").transform.position + new Vector3(0, 0.8f, 0));
        farm.Run(1);
        farm.Tap(MainScene.Node(30, 30));
        var viewed = farm.Scene.gameManager.FindNodeInMaps(farm.Scene.gameManager.posNew(Util.centerCamera()));
        // The cell under the view centre is occupied, so the cancelled tree placed there must
        // leave that cell occupied.
        Assert.Equal(1, Cell(farm, viewed.x, viewed.y));
        farm.Click(farm.Scene.btnShop);
        Assert.Equal("1/2", ShopItem(farm, 1).GetChild(4).GetComponent<Text>().text);
        farm.Click(ShopItem(farm, 7).GetComponent<Button>());
        // A lemon tree already exists, so Last is taken as the one just bought.
        var tree = GameObject.FindGameObjectsWithTag("caychanh").Last();
        farm.Click(MoveButton(tree, 1));
        // Unity's overloaded == reports a destroyed object as null, which shows the cancel
        // destroyed the tree.
        Assert.True(tree == null);
        Assert.Single(GameObject.FindGameObjectsWithTag("caychanh"));
        Assert.Equal(400, PlayerPrefsController.getGold());
        Assert.Equal(1, PlayerPrefsController.getBuilding("caychanh"));
        Assert.False(Util.checkInstance);
        Assert.Equal(1, Cell(farm, viewed.x, viewed.y));
    }

    [Fact]
    public void TheShopRefusesAnItemAtItsCountOrBeyondTheGold()
    {
        using var farm = Farm.AfterTutorial();
        PlayerPrefsController.setLevel(20);
        // The loop runs three times. Three lemon trees plus the one already built make 4/4.
        for (int i = 1; i < 4; i++) PlayerPrefsController.setBuilding("caychanh");
        PlayerPrefsController.setBuilding("coixaygio");
        // Taking 380 from the 500 starting gold leaves 120.
        PlayerPrefsController.exceptGold(500 - 120);
        farm.Click(farm.Scene.btnShop);
        farm.Click(ShopTab(farm, 1));
        var windmill = ShopItem(farm, 10);
        Assert.Equal("2/2", windmill.GetChild(4).GetComponent<Text>().text);
        Assert.True(windmill.GetChild(3).gameObject.activeInHierarchy);
        farm.Click(windmill.GetComponent<Button>());
        // A windmill at 2/2 is refused with this message even though the level allows it.
        Assert.Contains("Construction has been completed", Messages());
        farm.Click(ShopTab(farm, 0));
        var lemon = ShopItem(farm, 7);
        Assert.Equal("4/4", lemon.GetChild(4).GetComponent<Text>().text);
        Assert.True(lemon.GetChild(3).gameObject.activeInHierarchy);
        var apple = ShopItem(farm, 8);
        Assert.Equal("0/4", apple.GetChild(4).GetComponent<Text>().text);
        Assert.False(apple.GetChild(3).gameObject.activeInHierarchy);
        farm.Click(apple.GetComponent<Button>());
        Assert.Contains("Not enough gold", Messages());
        Assert.Empty(GameObject.FindGameObjectsWithTag("caytao"));
        Assert.True(farm.Scene.dialogs[2].activeInHierarchy);
    }

    // ---------------------------------------------------------------- moving

    [Fact]
    public void AHeldBuildingIsMovedFlippedAndKeptThere()
    {
        using var farm = Farm.AfterTutorial();
        farm.Run(0.6f);
        var tree = Farm.Building("caychanh");
        var home = tree.transform.position;
        Assert.Equal(1, Cell(farm, 44, 52));   // its anchor cell

        // press and hold 1.2 s: move mode, its cells freed
        EngineHost.PointerDown(Farm.Screen(home + new Vector3(0, 0.5f, 0)));
        // After 1.1 s the building is not yet in move mode; 0.2 s more turns it on. The hold
        // threshold therefore lies between those times.
        farm.Run(1.1f);
        Assert.False(Util.checkDiChuyen);
        farm.Run(0.2f);
        Assert.True(Util.checkDiChuyen);
        Assert.True(MoveButton(tree, 0).gameObject.activeInHierarchy);
        // In move mode the tree's anchor cell is freed.
        Assert.Equal(0, Cell(farm, 44, 52));

        // over the chicken it turns red and is refused; over free ground it turns back
        EngineHost.PointerMove(Farm.Screen(MainScene.Node(50.5f, 53.5f)));
        EngineHost.Frame();
        Assert.True(Red(tree));
        EngineHost.PointerUp();
        EngineHost.Frame();
        farm.Click(MoveButton(tree, 0));
        Assert.Contains("There is no space", Messages());
        // A refused confirm keeps move mode, so the tree can be dragged again.
        Assert.True(Util.checkDiChuyen);
        DragOnMap(tree.transform.position + new Vector3(0, 0.5f, 0), MainScene.Node(36.5f, 50.5f));
        Assert.False(Red(tree));

        // flip and confirm: kept on the next start
        farm.Click(MoveButton(tree, 2));
        // The flip sets localScale.x to −1.
        Assert.Equal(-1, tree.transform.localScale.x);
        farm.Click(MoveButton(tree, 0));
        Assert.False(Util.checkDiChuyen);
        At(MainScene.Node(36, 50), tree);
        Assert.Equal(1, Cell(farm, 37, 51));
        Assert.Equal(0, Cell(farm, 44, 52));
        // After the relaunch, the position, flip and cell occupancy must all come back from the
        // save.
        farm.Relaunch();
        farm.Run(0.6f);
        tree = Farm.Building("caychanh");
        At(MainScene.Node(36, 50), tree);
        Assert.Equal(-1, tree.transform.localScale.x);
        Assert.Equal(1, Cell(farm, 37, 51));
        Assert.Equal(0, Cell(farm, 44, 52));

        // loaded flipped, moved without a flip: saved flipped
        HoldAndDrag(farm, tree, MainScene.Node(38.5f, 56.5f));
        farm.Click(MoveButton(tree, 0));
        // The tree was loaded flipped and moved without a flip. Its saved rotation in entry 0 must
        // still be −1.
        Assert.Equal(-1, PlayerPrefsController.getRotate("caychanh", 0));

        // moved and flipped again, then cancelled: back where and as it was, and saved so by a later move
        HoldAndDrag(farm, tree, MainScene.Node(33.5f, 40.5f));
        At(MainScene.Node(33, 40), tree);
        farm.Click(MoveButton(tree, 2));
        farm.Click(MoveButton(tree, 1));
        // Cancel returns the tree to its last confirmed spot (38, 56), undoes the flip and
        // re-occupies cell (39, 57). Cell (33, 40), where it was dragged, stays free.
        At(MainScene.Node(38, 56), tree);
        Assert.Equal(-1, tree.transform.localScale.x);
        Assert.Equal(1, Cell(farm, 39, 57));
        Assert.Equal(0, Cell(farm, 33, 40));
        Assert.False(Util.checkDiChuyen);
        HoldAndDrag(farm, tree, MainScene.Node(36.5f, 50.5f));
        farm.Click(MoveButton(tree, 0));
        Assert.Equal(-1, PlayerPrefsController.getRotate("caychanh", 0));

        // the windmill flipped and cancelled: its production panel and blades are back as well
        var mill = Farm.Building("coixaygio");
        HoldAndDrag(farm, mill, MainScene.Node(40.5f, 62.5f));
        farm.Click(MoveButton(mill, 2));
        farm.Click(MoveButton(mill, 1));
        // After cancelling, the root, child 1 and child 0 → child 2 must all have scale x 1 again,
        // so the flip is undone on the children too.
        Assert.Equal(1, mill.transform.localScale.x);
        Assert.Equal(1, mill.transform.GetChild(1).localScale.x);
        Assert.Equal(1, mill.transform.GetChild(0).GetChild(2).localScale.x);
    }

    // ---------------------------------------------------------------- levels

    [Fact]
    public void ExpReachingTheTargetRaisesTheLevelAndGrantsItsRewardsOnce()
    {
        using var farm = Farm.AfterTutorial();
        var target = farm.Scene.gameController.targetExp[1];
        PlayerPrefsController.setExp(target - 2);
        PlayerPrefsController.setSendOrder(30, 5);   // a balloon sent in an earlier session
        farm.Relaunch();
        farm.Run(0.6f);
        int gold = PlayerPrefsController.getGold(), gem = PlayerPrefsController.getGem();
        farm.Tap(farm.Scene.orderHouse.gameObject, 0.4f);
        // The level is still 1 2.4 s after the tap and becomes 2 within the next 0.2 s.
        farm.Run(2.4f);
        Assert.Equal(1, PlayerPrefsController.getLevel());
        farm.Run(0.2f);
        Assert.Equal(2, PlayerPrefsController.getLevel());
        // The payout's exp takes (target − 2) up to target + 3, so 3 exp carry over into level 2.
        // That fits the 5 exp seeded with the send.
        Assert.Equal(3, PlayerPrefsController.getExp());
        Assert.Equal("2", farm.Scene.txtLevel.text);
        Assert.Equal("3/" + farm.Scene.gameController.targetExp[2], farm.Scene.txtExp.text);
        var dialog = farm.Scene.dialogs[8];
        Assert.True(dialog.activeInHierarchy);
        Assert.Equal("Congratulations to level up 2", dialog.transform.GetChild(1).GetComponent<Text>().text);
        var data = DataLoader.Asset<DataLevel>("DataLevel").data[2];
        // Gold rises by the 30 seeded with the send plus the level 2 reward from DataLevel.
        Assert.Equal(gold + 30 + data.gold, PlayerPrefsController.getGold());
        Assert.Equal(gem + data.gem, PlayerPrefsController.getGem());
        Assert.Equal(farm.Scene.gameController.iconGem, dialog.transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<Image>().sprite);
        // Children 3 to 10 are the eight reward slots. Only the first icons.Length of them are
        // active.
        for (int i = 0; i < 8; i++) Assert.Equal(i < data.icons.Length, dialog.transform.GetChild(3 + i).gameObject.activeInHierarchy);

        // closed, and the rewards are not granted again
        farm.Click(Children(dialog.transform).Last().GetComponent<Button>());
        farm.Run(2);
        Assert.False(dialog.activeInHierarchy);
        // Closing the dialog and waiting 2 s leaves gold and gems unchanged, so the rewards are
        // granted only once.
        Assert.Equal(gold + 30 + data.gold, PlayerPrefsController.getGold());
        Assert.Equal(gem + data.gem, PlayerPrefsController.getGem());
    }

    // ---------------------------------------------------------------- video reward

    [Fact]
    public void AVideoRewardIsRolledWatchedAndReceived()
    {
        using var farm = Farm.AfterTutorial();
        PlayerPrefsController.setLevel(4);
        farm.Click(farm.Scene.btnReward);
        var dialog = farm.Scene.dialogs[4];
        Assert.True(dialog.activeInHierarchy);
        var texts = Children(dialog.transform).Where(t => t.name.StartsWith("txt")).ToDictionary(t => t.name, t => t.GetComponent<Text>().text);
        // At level 4 the gold offer reads +400. The gem and item amounts are random, so they are
        // checked only against ranges.
        Assert.Equal("+400", texts["txtGold"]);
        Assert.InRange(int.Parse(texts["txtGem"]), 3, 5);
        int count = int.Parse(texts["txtVP"]);
        Assert.InRange(count, 1, 3);

        // the item: the video is reported watched and the gift shows it
        farm.Click(Children(dialog.transform).First(t => t.name == "btnPick2").GetComponent<Button>());
        var gift = farm.Scene.dialogNhanthuong;
        Assert.True(gift.activeInHierarchy);
        var reward = gift.transform.GetChild(0).GetChild(2);
        Assert.Equal("+" + count, reward.GetChild(0).GetComponent<Text>().text);
        var data = farm.Scene.gameController.dataNongSan.data;
        // The item id is found by matching the shown sprite to dataNongSan icons. FindIndex gives
        // −1 when none matches, and InRange then fails.
        int id = System.Array.FindIndex(data, d => d.icon == reward.GetComponent<Image>().sprite);
        Assert.InRange(id, 49, 51);
        int stock = PlayerPrefsController.getVpKho(id), videos = PlayerPrefsController.getDailyTask(Util.xemvideo);

        farm.Click(Children(gift.transform.GetChild(0)).First(t => t.name == "btnReceive").GetComponent<Button>());
        Assert.Equal(stock + count, PlayerPrefsController.getVpKho(id));
        // Receiving adds the item and counts one more Util.xemvideo daily task.
        Assert.Equal(videos + 1, PlayerPrefsController.getDailyTask(Util.xemvideo));
        farm.Run(0.5f);
        Assert.False(gift.activeInHierarchy);
        Assert.False(dialog.activeInHierarchy);
        // Both dialogs close and Util.showPanel is false again.
        Assert.False(Util.showPanel);
    }

    // ---------------------------------------------------------------- level-up shortcut

    [Fact]
    public void TheLevelUpShortcutAddsALevelGoldAndGems()
    {
        using var farm = Farm.AfterTutorial();
        farm.Run(0.6f);
        int gold = PlayerPrefsController.getGold(), gem = PlayerPrefsController.getGem();
        farm.Tap(farm.Scene.levelUpShortcut);
        var data = DataLoader.Asset<DataLevel>("DataLevel").data[2];
        Assert.Equal(2, PlayerPrefsController.getLevel());
        Assert.Equal(0, PlayerPrefsController.getExp());
        // The shortcut adds 1000 gold and 20 gems on top of level 2's DataLevel rewards, and
        // resets exp to 0.
        Assert.Equal(gold + 1000 + data.gold, PlayerPrefsController.getGold());
        Assert.Equal(gem + 20 + data.gem, PlayerPrefsController.getGem());
        Assert.Equal("2", farm.Scene.txtLevel.text);
        Assert.True(farm.Scene.dialogs[8].activeInHierarchy);

        // A press held past a tap adds no level, and taps on the map walk the player again after it.
        farm.Click(Children(farm.Scene.dialogs[8].transform).Last().GetComponent<Button>());
        farm.Run(1);
        // A press held for 0.5 s is not treated as a tap. The level stays 2, and Util.mouseDown is
        // false after the release.
        EngineHost.PointerDown(Farm.Screen(farm.Scene.levelUpShortcut.transform.position));
        farm.Run(0.5f);
        EngineHost.PointerUp();
        farm.Run(1.1f);
        Assert.Equal(2, PlayerPrefsController.getLevel());
        Assert.False(Util.mouseDown);
    }

    // ---------------------------------------------------------------- the data

    [Fact]
    public void TheDataHoldsEveryEntryTheShopAndTheLevelsRead()
    {
        using var farm = Farm.AfterTutorial();
        var shopData = farm.Scene.gameController.dataShop.data;
        // The shop data has 29 entries. The loop below checks that each one has a shop item.
        Assert.Equal(29, shopData.Length);
        farm.Click(farm.Scene.btnShop);
        // id does not reset between tabs, so each tab must continue the numbering of the one
        // before.
        for (int tab = 0, id = 0; tab < 4; tab++)
        {
            farm.Click(ShopTab(farm, tab));
            var items = Children(ShopScroll(farm, tab).GetChild(0).GetChild(0));
            // The two-digit padding in the names makes ordering by name match ordering by number,
            // for example item09 before item10.
            foreach (var item in items.OrderBy(t => t.name))
            {
                Assert.Equal("item" + id.ToString("00"), item.name);
                var data = shopData[id];
                int built = PlayerPrefsController.getBuilding(data.obj.tag);
                // For ids 7–9 the second unlock level applies once more than one is built; for
                // other ids, once any is built.
                bool second = id >= 7 && id <= 9 ? built > 1 : built > 0;
                // An item is full at 4 built for tags that Util.checkTagCayln accepts and at 2
                // otherwise. Ids 23 and above are never full.
                bool full = id < 23 && built == (Util.checkTagCayln(data.obj.tag) ? 4 : 2);
                Assert.True(item.gameObject.activeInHierarchy);
                Assert.Equal(data.nameE, item.GetChild(1).GetComponent<Text>().text);
                Assert.Equal(data.giamua + "", item.GetChild(2).GetComponent<Text>().text);
                // The lock shows when level 1 is below the unlock level that applies, or when the
                // item is full.
                Assert.Equal(1 < (second ? data.levelUnlock2 : data.levelUnlock) || full, item.GetChild(3).gameObject.activeInHierarchy);
                Assert.Equal(data.levelUnlock <= 1 ? data.icon : data.icon_lock, item.GetChild(0).GetComponent<Image>().sprite);
                id++;
            }
            Assert.Equal(new[] { 10, 18, 23, 29 }[tab], id);
        }
        farm.Click(Children(farm.Scene.dialogs[2].transform).First(t => t.name == "btnClose").GetComponent<Button>());
        farm.Run(0.3f);

        // every level up to the last opens its level dialog and grants its rewards
        var levels = DataLoader.Asset<DataLevel>("DataLevel").data;
        var dialog = farm.Scene.dialogs[8];
        // DataLevel is indexed by level number, so levels[level] holds the rewards for reaching
        // that level.
        for (int level = 2; level <= Util.maxLevel; level++)
        {
            int gold = PlayerPrefsController.getGold(), gem = PlayerPrefsController.getGem();
            var data = levels[level];
            int stock = PlayerPrefsController.getVpKho(data.idVP);
            farm.Tap(farm.Scene.levelUpShortcut);
            Assert.Equal(level, PlayerPrefsController.getLevel());
            Assert.Equal("Congratulations to level up " + level, dialog.transform.GetChild(1).GetComponent<Text>().text);
            // When a level has an item icon, its gold reward is replaced by countVP of item idVP.
            // The shortcut's 1000 gold and 20 gems are added either way.
            Assert.Equal(gold + 1000 + (data.iconVP == null ? data.gold : 0), PlayerPrefsController.getGold());
            Assert.Equal(gem + 20 + data.gem, PlayerPrefsController.getGem());
            if (data.iconVP != null) Assert.Equal(stock + data.countVP, PlayerPrefsController.getVpKho(data.idVP));
            farm.Click(Children(dialog.transform).Last().GetComponent<Button>());
            farm.Run(0.25f);
        }
    }
}
