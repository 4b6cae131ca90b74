/*
 * Plays crop plots, the lemon tree, the chicken and the windmill through the test host, reading
 * results from the save through PlayerPrefsController and from the scene's UI texts. Launch gives
 * each test its own post-tutorial farm, disposed by its using statement. The helpers below find
 * plots, the tree, the chicken and the mill's panel by fixed child indices under tagged buildings.
 * A test taps a target to get a tool, drags that tool over targets, and advances the simulated
 * clock with Run. Relaunch keeps the save, so state written before it is what the next start
 * restores.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Crop plots, trees, animals and factories, the timer pop-up's gem skip, and the
/// setting dialog's music and sound toggles, played on a farm whose tutorial is over.
/// Times and gem prices come from data/DataNongSan.json: wheat 20 s / 1 gem, lemon 60 s / 2 gems,
/// egg 40 s / 1 gem (2 wheat of feed), wheat flour 30 s / 2 gems (2 wheat).
/// </summary>
public class ProductionTests
{
    /// <summary>
    /// Product ids as used by getVpKho and as stored in the mill's listmake and listhoanthanh
    /// lists.
    /// </summary>
    const int Wheat = 0, Lemon = 7, Egg = 10, Flour = 15;

    /// <summary>
    /// Plot(i) indexes the plot building's first child; Plots reads indices 1 to 4 only, so index 0
    /// is never read as a plot state.
    /// </summary>
    static OdatControll Plot(int i) => Farm.Building("OdatLuami").transform.GetChild(0).GetChild(i).GetComponent<OdatControll>();
    static Vector3 PlotAt(int i) => Plot(i).transform.position;
    /// <summary>
    /// The states these tests see are "thuhoach" once ready, "phattrien" while growing and "null"
    /// when empty.
    /// </summary>
    static string[] Plots() => Enumerable.Range(1, 4).Select(i => Plot(i).trangthai).ToArray();
    static GameObject Tree => Farm.Building("caychanh");
    static ConvatControll Chicken => Farm.Building("conga").transform.GetChild(0).GetComponent<ConvatControll>();
    static GameObject Mill => Farm.Building("coixaygio");
    /// <summary>
    /// Child 0 of the panel holds the product items that are dragged onto the mill; child 1 holds
    /// the make slots that MakeSlot indexes.
    /// </summary>
    static Transform MillPanel => Mill.transform.GetChild(1).GetChild(0);
    static Transform MakeSlot(int i) => MillPanel.GetChild(1).GetChild(i);
    static int Kho(int id) => PlayerPrefsController.getVpKho(id);

    /// <summary>The middle of a building's click box, where a player taps it and drops on it.</summary>
    static Vector3 BoxAt(GameObject building)
    {
        var box = building.GetComponent<PolygonCollider2D>();
        // Only the collider's 2D offset is added, so the building's own z is kept.
        return building.transform.position + new Vector3(box.offset.x, box.offset.y, 0);
    }

    /// <summary>The timer pop-up shown by the last tap on a growing plot, tree or animal.</summary>
    static Transform Timer() => EngineHost.SceneObjects.Last(o => o.GetComponent<DonghoGame>() != null).transform.GetChild(0);
    /// <summary>
    /// The timer's children are the product name, the time left, and the gem button whose first
    /// child shows its price.
    /// </summary>
    static string TimerName() => Timer().GetChild(0).GetComponent<Text>().text;
    /// <summary>
    /// Under a minute the time shows bare seconds, as "20" or "59"; a full minute shows as "1:00".
    /// </summary>
    static string TimerTime() => Timer().GetChild(1).GetComponent<Text>().text;
    static Button TimerGem() => Timer().GetChild(2).GetComponent<Button>();
    static string TimerGemText() => Timer().GetChild(2).GetChild(0).GetComponent<Text>().text;

    /// <summary>A farm after its tutorial, once the camera has come to rest on the player.</summary>
    static Farm Launch()
    {
        var farm = Farm.AfterTutorial();
        // The camera test shows the launch view settling within half a second, so one second
        // leaves it still before any tap.
        farm.Run(1);
        return farm;
    }

    /// <summary>The first wheat of a new farm comes up ready: the harvest tool over the four plots.</summary>
    static void HarvestFirstWheat(Farm farm)
    {
        // On a new farm every plot starts ready, so this tap brings up the harvest tool.
        farm.Tap(Plot(1).gameObject);
        // One drag passes over all four plots; at two wheat per plot this yields the 8 wheat the
        // tests then rely on.
        farm.Drag(Farm.Tool(), PlotAt(1), PlotAt(2), PlotAt(3), PlotAt(4));
    }

    [Fact]
    public void CropPlotsAreWateredGrowAndAreHarvested()
    {
        using var farm = Launch();
        Assert.Equal(new[] { "thuhoach", "thuhoach", "thuhoach", "thuhoach" }, Plots());
        HarvestFirstWheat(farm);
        Assert.Equal(8, Kho(Wheat));
        Assert.Equal(new[] { "null", "null", "null", "null" }, Plots());

        farm.Tap(Plot(1).gameObject);
        // A tap on an empty plot gives the watering tool instead of the harvest tool.
        Assert.Equal(EnumGame.LOAI.TUOINUOC, Farm.Tool().GetComponent<DragObj>().loai);
        farm.Drag(Farm.Tool(), PlotAt(1), PlotAt(2));
        // Two plots watered at one gold each: 500 - 2 = 498.
        Assert.Equal("498", farm.Scene.txtGold.text);
        Assert.Equal(new[] { "phattrien", "phattrien", "null", "null" }, Plots());
        // Only plot 2's audio source is checked for the watering sound.
        Assert.Equal(new[] { "tuoicay" }, Plot(2).GetComponent<AudioSource>().played);
        farm.Tap(Plot(1).gameObject);
        Assert.Equal("Wheat", TimerName());
        Assert.Equal("20", TimerTime());

        // 21 s is past wheat's 20 s growth.
        farm.Run(21);
        Assert.Equal(new[] { "thuhoach", "thuhoach", "null", "null" }, Plots());
        farm.Tap(Plot(2).gameObject);
        farm.Drag(Farm.Tool(), PlotAt(2), PlotAt(1));
        // 8 + 2 plots × 2 = 12 wheat; experience is the first harvest's 4 plus 2 for these two
        // plots.
        Assert.Equal(12, Kho(Wheat));
        Assert.Equal(4 + 2, PlayerPrefsController.getExp());
        Assert.Equal(new[] { "null", "null", "null", "null" }, Plots());

        // The timer's gem button finishes a growing plot at once for the price it shows.
        farm.Tap(Plot(3).gameObject);
        farm.Drag(Farm.Tool(), PlotAt(3));
        farm.Tap(Plot(3).gameObject);
        // Wheat costs 1 gem to finish, so gems fall from 10 to 9 and the plot turns ready.
        Assert.Equal("1", TimerGemText());
        farm.Click(TimerGem());
        Assert.Equal("9", farm.Scene.txtGem.text);
        Assert.Equal("thuhoach", Plot(3).trangthai);
    }

    [Fact]
    public void ALemonTreeIsWateredGrowsWithTheTimerAndIsHarvested()
    {
        using var farm = Launch();
        farm.Tap(BoxAt(Tree));
        farm.Drag(Farm.Tool(), BoxAt(Tree));
        // Watering the tree costs one gold, as for a plot.
        Assert.Equal("499", farm.Scene.txtGold.text);
        Assert.Equal(new[] { "tuoicay" }, Tree.GetComponent<AudioSource>().played);

        farm.Tap(BoxAt(Tree));
        Assert.Equal("Lemon", TimerName());
        Assert.Equal("1:00", TimerTime());
        farm.Run(1.1f);
        // After 1.1 s the minute-long timer reads "59", and finishing it costs 2 gems: 10 - 2 = 8.
        Assert.Equal("59", TimerTime());
        Assert.Equal("2", TimerGemText());
        farm.Click(TimerGem());
        Assert.Equal("8", farm.Scene.txtGem.text);

        farm.Tap(BoxAt(Tree));
        Assert.Equal(EnumGame.LOAI.THUHOACH_LN, Farm.Tool().GetComponent<DragObj>().loai);
        farm.Drag(Farm.Tool(), BoxAt(Tree));
        // A tree harvest gives 2 lemons and 1 experience, and its saved state returns to "null".
        Assert.Equal(2, Kho(Lemon));
        Assert.Equal(1, PlayerPrefsController.getExp());
        Assert.Equal("null", PlayerPrefsController.getTrangthaiCayln(0, EnumGame.LOAICAYLAUNAM.CHANH, 0));
    }

    [Fact]
    public void TheChickenIsFedProducesAndIsHarvestedByATap()
    {
        using var farm = Launch();
        var chicken = Chicken.gameObject;
        farm.Tap(chicken);
        // The feed tool's sibling text shows the 2 wheat it needs; with an empty barn the drag
        // leaves the chicken idle.
        Assert.Equal("2", Farm.Tool().transform.parent.GetChild(2).GetComponent<Text>().text);
        farm.Drag(Farm.Tool(), chicken.transform.position);
        Assert.Equal("null", Chicken.trangthai);

        HarvestFirstWheat(farm);
        farm.Run(1);
        farm.Tap(chicken);
        farm.Drag(Farm.Tool(), chicken.transform.position);
        // Feeding takes the 2 wheat: 8 - 2 = 6.
        Assert.Equal(8 - 2, Kho(Wheat));
        Assert.Equal("phattrien", Chicken.trangthai);
        farm.Run(41);
        Assert.Equal("thuhoach", Chicken.trangthai);
        // A ready chicken is collected by a tap alone, no tool: 2 eggs, and experience 4 from the
        // wheat plus 1.
        farm.Tap(chicken);
        Assert.Equal(2, Kho(Egg));
        Assert.Equal(4 + 1, PlayerPrefsController.getExp());

        farm.Tap(chicken);
        farm.Drag(Farm.Tool(), chicken.transform.position);
        Assert.Equal(4, Kho(Wheat));
        farm.Tap(chicken);
        Assert.Equal("Egg", TimerName());
        Assert.Equal("1", TimerGemText());
        // The egg finishes for 1 gem, 10 to 9, and the next tap adds 2 more eggs for 4.
        farm.Click(TimerGem());
        Assert.Equal("9", farm.Scene.txtGem.text);
        Assert.Equal("thuhoach", Chicken.trangthai);
        farm.Tap(chicken);
        Assert.Equal(4, Kho(Egg));
    }

    [Fact]
    public void TheWindmillMakesQueuesFinishesForGemsAndHandsOutItsGoods()
    {
        using var farm = Launch();
        var flourItem = MillPanel.GetChild(0).GetChild(0).gameObject;
        farm.Tap(BoxAt(Mill));
        Assert.True(MillPanel.gameObject.activeInHierarchy);
        // With no wheat the flour is refused, so nothing is queued.
        farm.Drag(flourItem, BoxAt(Mill));
        Assert.Empty(PlayerPrefsController.getList(Util.listmake, "coixaygio", 0));
        // A tap three units below the mill's box closes its panel.
        farm.Tap(BoxAt(Mill) + new Vector3(0, -3, 0));
        Assert.False(MillPanel.gameObject.activeInHierarchy);

        HarvestFirstWheat(farm);
        farm.Tap(BoxAt(Mill));
        farm.Drag(flourItem, BoxAt(Mill));
        Assert.Equal(6, Kho(Wheat));
        Assert.Equal("00:30", MakeSlot(0).GetChild(2).GetComponent<Text>().text);
        // With no extra slot unlocked only one product can be queued, so this second drag takes no
        // wheat.
        farm.Drag(flourItem, BoxAt(Mill));
        Assert.Equal(6, Kho(Wheat));

        // Clicking a locked slot opens dialog 7, whose price reads "-1"; paying leaves 9 gems.
        farm.Click(MakeSlot(1).GetComponent<Button>());
        var unlock = farm.Scene.dialogs[7].transform.GetChild(0).GetChild(2);
        Assert.Equal("-1", unlock.GetChild(0).GetComponent<Text>().text);
        farm.Click(unlock.GetComponent<Button>());
        Assert.Equal("9", farm.Scene.txtGem.text);
        // Now the second slot is open: 6 - 2 = 4 wheat and two flours queued.
        farm.Drag(flourItem, BoxAt(Mill));
        Assert.Equal(4, Kho(Wheat));
        Assert.Equal(new[] { Flour, Flour }, PlayerPrefsController.getList(Util.listmake, "coixaygio", 0));

        farm.Run(1.1f);
        Assert.Equal("00:29", MakeSlot(0).GetChild(2).GetComponent<Text>().text);
        Assert.Equal("2", MakeSlot(0).GetChild(3).GetChild(0).GetComponent<Text>().text);
        // Finishing the running flour costs 2 gems, 9 - 2 = 7, and moves it to the finished list.
        farm.Click(MakeSlot(0).GetChild(3).GetComponent<Button>());
        Assert.Equal("7", farm.Scene.txtGem.text);
        Assert.Equal(new[] { Flour }, PlayerPrefsController.getList(Util.listhoanthanh, "coixaygio", 0));
        // 31 s passes the second flour's 30 s.
        farm.Run(31);
        Assert.Equal(new[] { Flour, Flour }, PlayerPrefsController.getList(Util.listhoanthanh, "coixaygio", 0));

        farm.Tap(BoxAt(Mill) + new Vector3(0, -3, 0));
        Assert.False(MillPanel.gameObject.activeInHierarchy);
        // The first of the goods waiting in the bubble over the mill.
        GameObject Good() => Mill.transform.GetChild(Mill.transform.childCount - 1).GetChild(0).GetChild(0).GetChild(0).gameObject;
        // The first tap hands out one flour at once; the second lands only after the run.
        farm.Tap(Good());
        Assert.Equal(1, Kho(Flour));
        farm.Run(0.7f);
        Assert.Equal(2, Kho(Flour));
        // Experience is the wheat harvest's 4 plus 2 from the flour.
        Assert.Equal(4 + 2, PlayerPrefsController.getExp());
        Assert.Empty(PlayerPrefsController.getList(Util.listhoanthanh, "coixaygio", 0));

        // Goods finished as the next product starts, while others are handed out, join the
        // bubble, and a tap on it then hands out each good once.
        var gem = MakeSlot(0).GetChild(3).GetComponent<Button>();
        // Four flours queue here, three are finished with gems (7 - 3 × 2 = 1 gem left) and handed
        // out, so the storehouse ends at 2 + 3 with one flour still making.
        farm.Tap(BoxAt(Mill));
        farm.Drag(flourItem, BoxAt(Mill));
        farm.Drag(flourItem, BoxAt(Mill));
        farm.Click(gem);
        farm.Click(gem);
        PlayerPrefsController.addKho(Wheat, 4);
        farm.Drag(flourItem, BoxAt(Mill));
        farm.Drag(flourItem, BoxAt(Mill));
        farm.Tap(BoxAt(Mill) + new Vector3(0, -3, 0));
        farm.Tap(Good());
        farm.Tap(BoxAt(Mill));
        farm.Click(gem);
        farm.Tap(BoxAt(Mill) + new Vector3(0, -3, 0));
        farm.Tap(Good());
        farm.Run(1);
        Assert.Equal(2 + 3, Kho(Flour));
        Assert.Empty(PlayerPrefsController.getList(Util.listhoanthanh, "coixaygio", 0));
        Assert.Equal(new[] { Flour }, PlayerPrefsController.getList(Util.listmake, "coixaygio", 0));

        // A full storehouse refuses the goods with a message, put up again on a later tap though
        // the next product started in between.
        farm.Tap(BoxAt(Mill));
        PlayerPrefsController.addKho(Wheat, 2);
        farm.Drag(flourItem, BoxAt(Mill));
        // Two gems bring the balance from 1 to 3, enough for one more 2-gem finish.
        PlayerPrefsController.addGem(2);
        farm.Click(gem);
        PlayerPrefsController.addKho(Wheat, 2);
        farm.Drag(flourItem, BoxAt(Mill));
        farm.Tap(BoxAt(Mill) + new Vector3(0, -3, 0));
        // Setting the storehouse's limit to the amount it already holds leaves no room for the
        // flour.
        PlayerPrefsController.setKho(Util.khosanpham, farm.Scene.gameController.getSlKho(Util.khosanpham));
        while (Mill.GetComponent<NhamayControll>().timeClock > 1) farm.Run(0.5f);
        farm.Tap(Good());
        Assert.Contains("Product warehouse is full", TradeTests.Messages());
        // After 2.1 s the second flour has joined the first and the refusal message has gone.
        farm.Run(2.1f);
        Assert.Equal(new[] { Flour, Flour }, PlayerPrefsController.getList(Util.listhoanthanh, "coixaygio", 0));
        Assert.Empty(TradeTests.Messages());
        farm.Tap(Good());
        Assert.Contains("Product warehouse is full", TradeTests.Messages());
    }

    [Fact]
    public void FactorySlotsUnlockFor1_2_5_10GemsAndRefuseWithoutTheGems()
    {
        using var farm = Launch();
        farm.Tap(BoxAt(Mill));
        var unlock = farm.Scene.dialogs[7].transform.GetChild(0).GetChild(2);
        string UnlockSlot(int i)
        {
            farm.Click(MakeSlot(i).GetComponent<Button>());
            var price = unlock.GetChild(0).GetComponent<Text>().text;
            farm.Click(unlock.GetComponent<Button>());
            farm.Run(0.3f);
            return price;
        }
        // Prices run 1, 2, 5: 10 - 8 leaves 2 gems, too few for the 10-gem fourth slot.
        Assert.Equal("-1", UnlockSlot(1));
        Assert.Equal("-2", UnlockSlot(2));
        Assert.Equal("-5", UnlockSlot(3));
        Assert.Equal("2", farm.Scene.txtGem.text);
        Assert.Equal("-10", UnlockSlot(4));
        // The refused unlock still shows its price but takes no gems and leaves the unlock count
        // at 3.
        Assert.Equal("2", farm.Scene.txtGem.text);
        Assert.Equal(3, PlayerPrefsController.getUnlockItemMake("coixaygio", 0));
        // 2 + 8 = 10 gems pays exactly for the fourth slot, leaving 0.
        PlayerPrefsController.addGem(8);
        Assert.Equal("-10", UnlockSlot(4));
        Assert.Equal("0", farm.Scene.txtGem.text);
        Assert.Equal(4, PlayerPrefsController.getUnlockItemMake("coixaygio", 0));
    }

    [Fact]
    public void GoodsFinishedWhileTheGameWasClosedAreReadyOnTheNextStart()
    {
        using var farm = Launch();
        HarvestFirstWheat(farm);
        // One extra slot lets both flours queue.
        PlayerPrefsController.unlockItemMake("coixaygio", 0);
        var flourItem = MillPanel.GetChild(0).GetChild(0).gameObject;
        farm.Tap(BoxAt(Mill));
        farm.Drag(flourItem, BoxAt(Mill));
        farm.Drag(flourItem, BoxAt(Mill));
        // Forty seconds away: the first flour (30 s) is done, the second has 20 s left.
        PlayerPrefsController.setTimeStartList("coixaygio", 0, Util.timeNow() - 40);
        // The restart works out progress from the saved start time, so the 40 s away count as
        // made.
        farm.Relaunch();
        Assert.Equal(new[] { Flour }, PlayerPrefsController.getList(Util.listhoanthanh, "coixaygio", 0));
        Assert.Equal(new[] { Flour }, PlayerPrefsController.getList(Util.listmake, "coixaygio", 0));
        // The save keeps whole seconds of the real clock, so a second may tick during the restart.
        Assert.Contains(MakeSlot(0).GetChild(2).GetComponent<Text>().text, new[] { "00:20", "00:19" });
        // A tap on the mill itself hands out the flour finished while away.
        farm.Tap(BoxAt(Mill));
        Assert.Equal(1, Kho(Flour));
    }

    [Fact]
    public void PlotsTreesAndAnimalsCarryOnGrowingAcrossARestart()
    {
        using var farm = Launch();
        HarvestFirstWheat(farm);
        farm.Tap(Plot(1).gameObject);
        farm.Drag(Farm.Tool(), PlotAt(1));
        farm.Tap(BoxAt(Tree));
        farm.Drag(Farm.Tool(), BoxAt(Tree));
        farm.Tap(Chicken.gameObject);
        farm.Drag(Farm.Tool(), Chicken.transform.position);
        // Fifteen seconds away for the plot, a minute for the tree; the chicken's clock is left.
        PlayerPrefsController.setTimeStartCay(0, EnumGame.LOAICAY.LUA, 1, Util.timeNow() - 15);
        PlayerPrefsController.setTimeStartCayln(0, EnumGame.LOAICAYLAUNAM.CHANH, 0, Util.timeNow() - 60);
        farm.Relaunch();
        // Once the first wheat is harvested, wheat no longer comes up ready on a start.
        Assert.Equal(new[] { "phattrien", "null", "null", "null" }, Plots());
        // The chicken's 40 s clock was not moved, so only a second or two has gone by the restart.
        Assert.InRange(Chicken.timeClock, 38, 40);
        // 20 - 15 leaves 5 s for the wheat, passed in 6.5 s.
        farm.Run(6.5f);
        Assert.Equal("thuhoach", Plot(1).trangthai);
        farm.Tap(BoxAt(Tree));
        Assert.Equal(EnumGame.LOAI.THUHOACH_LN, Farm.Tool().GetComponent<DragObj>().loai);
    }

    [Fact]
    public void AFullBarnRefusesTheHarvestOfPlotsTreesAndAnimals()
    {
        using var farm = Launch();
        // Two wheat feed the chicken; both it and the tree are then finished with gems so all
        // three are ready.
        PlayerPrefsController.addKho(Wheat, 2);
        farm.Tap(Chicken.gameObject);
        farm.Drag(Farm.Tool(), Chicken.transform.position);
        farm.Tap(Chicken.gameObject);
        farm.Click(TimerGem());
        farm.Tap(BoxAt(Tree));
        farm.Drag(Farm.Tool(), BoxAt(Tree));
        farm.Tap(BoxAt(Tree));
        farm.Click(TimerGem());
        // One more item would fit, the two of a harvest would not.
        PlayerPrefsController.setKho(Util.khonongsan, farm.Scene.gameController.getSlKho(Util.khonongsan) + 1);

        farm.Tap(Plot(1).gameObject);
        farm.Drag(Farm.Tool(), PlotAt(1));
        farm.Tap(BoxAt(Tree));
        farm.Drag(Farm.Tool(), BoxAt(Tree));
        farm.Tap(Chicken.gameObject);
        // Each harvest is refused: the wheat spent on feed is not replaced, nor lemons or eggs
        // added, and no experience is given.
        Assert.Equal(0, Kho(Wheat) + Kho(Lemon) + Kho(Egg));
        Assert.Equal(0, PlayerPrefsController.getExp());
        Assert.Equal("thuhoach", Plot(1).trangthai);
        Assert.Equal("thuhoach", Chicken.trangthai);
        farm.Tap(BoxAt(Tree));
        Assert.Equal(EnumGame.LOAI.THUHOACH_LN, Farm.Tool().GetComponent<DragObj>().loai);
    }

    [Fact]
    public void EachToolActsOnlyOnItsOwnKind()
    {
        using var farm = Launch();
        PlayerPrefsController.addKho(Wheat, 2);
        // The harvest tool dragged over the plots and on over the idle chicken feeds nothing.
        farm.Tap(Plot(1).gameObject);
        // The plot's 2 wheat are added to the 2 given, while the chicken stays unfed.
        farm.Drag(Farm.Tool(), PlotAt(1), Chicken.transform.position);
        Assert.Equal("null", Chicken.trangthai);
        Assert.Equal(2 + 2, Kho(Wheat));
        // The feed dragged over the idle tree on its way waters nothing.
        farm.Run(1.5f);
        farm.Tap(Chicken.gameObject);
        // Gold stays at 500 and the tree idle, while the chicken at the drag's end is fed.
        farm.Drag(Farm.Tool(), BoxAt(Tree), Chicken.transform.position);
        Assert.Equal("500", farm.Scene.txtGold.text);
        Assert.Equal("null", PlayerPrefsController.getTrangthaiCayln(0, EnumGame.LOAICAYLAUNAM.CHANH, 0));
        Assert.Equal("phattrien", Chicken.trangthai);
    }

    [Fact]
    public void TheSettingTogglesStopAndStartMusicAndSoundAcrossARestart()
    {
        using var farm = Launch();
        // The sound object's first child plays the music and the second the button sounds.
        AudioSource Music() => farm.Scene.sound.transform.GetChild(0).GetComponent<AudioSource>();
        AudioSource Sounds() => farm.Scene.sound.transform.GetChild(1).GetComponent<AudioSource>();
        Assert.True(Music().isPlaying);
        farm.Click(farm.Scene.btnSetting);
        // Opening the setting dialog plays one sound.
        Assert.Single(Sounds().played);
        farm.Click(farm.Scene.btnMusic);
        Assert.False(Music().isPlaying);
        farm.Click(farm.Scene.btnSound);

        farm.Relaunch();
        // Both toggles are stored in the save, so after the restart the music stays off.
        Assert.False(Music().isPlaying);
        farm.Run(1);
        farm.Tap(BoxAt(Tree));
        farm.Drag(Farm.Tool(), BoxAt(Tree));
        Assert.Equal("499", farm.Scene.txtGold.text);
        // With sound off, watering still costs its gold but plays nothing.
        Assert.Empty(Tree.GetComponent<AudioSource>().played);
        farm.Click(farm.Scene.btnSetting);
        Assert.Empty(Sounds().played);
        // Both toggle animators show the off state after the restart.
        Assert.False(farm.Scene.dialogs[0].transform.GetChild(0).GetComponent<Animator>().GetBool("onmusic"));
        Assert.False(farm.Scene.dialogs[0].transform.GetChild(1).GetComponent<Animator>().GetBool("onmusic"));
        farm.Click(farm.Scene.btnMusic);
        Assert.True(Music().isPlaying);
        farm.Click(farm.Scene.btnSound);
        farm.Click(farm.Scene.btnShop);
        // Sound is on again, so the shop button plays one sound.
        Assert.Single(Sounds().played);
    }
}
